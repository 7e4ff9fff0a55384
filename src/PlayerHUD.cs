/*
 * Drives the heads-up display's bottom panel as two radio groups, one of three delivery vectors
 * and one of six propaganda messages, plus the goal and timer labels. Each choice exists as a pair
 * of child objects, one under a Selected folder and one under a Deselected folder. A selection
 * first resets every pair to its deselected look, then shows the chosen Selected copy and hides
 * its Deselected twin. The chosen values are kept in the public fields selectedVector and
 * selectedPropaganda for other code to read. On start it pulls six message strings from the
 * scene's GameManager into both copies of each message button, then selects flyers and message 1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerHUD : MonoBehaviour {
    
    /// <summary>
    /// Looked up by the scene object named GameManager in Start and used there only to fetch the
    /// message strings.
    /// </summary>
    private Populism.GameManager mgr;

    /// <summary>
    /// Mirrors which vector button is shown as selected; each SelectVector method writes it after
    /// updating the buttons.
    /// </summary>
    public vectors selectedVector = vectors.flyers;
    /// <summary>
    /// Message number from 1 to 6, matching the button suffixes, not a zero-based list index; Start
    /// sets it to 1 through Select_Propaganda_1.
    /// </summary>
    public int selectedPropaganda = 1;

    /// <summary>
    /// Looks up the label by path on every call, so it throws if the Panel_Top/Text_Goal child or
    /// its Text component is missing.
    /// </summary>
    public void SetGoalText( string text ) {
        transform.Find("Panel_Top/Text_Goal").GetComponent<Text>().text = text;
    }

    /// <summary>
    /// The reset must run first: it turns every selected button off and every deselected one on,
    /// and this method then flips only the flyers pair, leaving exactly one vector highlighted.
    /// </summary>
    public void SelectVector_Flyers() {
        ResetVectorColors();

        transform.Find("Panel_Bottom/Vectors/Selected/Button_Flyers_Selected").gameObject.SetActive(true);
        transform.Find("Panel_Bottom/Vectors/Deselected/Button_Flyers_Deselected").gameObject.SetActive(false);

        selectedVector = vectors.flyers;
    }

    public void SelectVector_Tweet() {
        ResetVectorColors();

        transform.Find("Panel_Bottom/Vectors/Selected/Button_Tweet_Selected").gameObject.SetActive(true);
        transform.Find("Panel_Bottom/Vectors/Deselected/Button_Tweet_Deselected").gameObject.SetActive(false);

        selectedVector = vectors.tweet;
    }

    public void SelectVector_Lobbyist() {
        ResetVectorColors();

        transform.Find("Panel_Bottom/Vectors/Selected/Button_Lobbyist_Selected").gameObject.SetActive(true);
        transform.Find("Panel_Bottom/Vectors/Deselected/Button_Lobbyist_Deselected").gameObject.SetActive(false);
        
        selectedVector = vectors.lobbyist;
    }

    /// <summary>
    /// Same reset-then-flip pattern as the vector group; the Selected and Deselected children share
    /// the name Button_Propaganda_N, so only the parent folder in the path tells them apart.
    /// </summary>
    public void Select_Propaganda_1() {
        ResetPropagandaColors();

        transform.Find("Panel_Bottom/Propaganda_Messages/Selected/Button_Propaganda_1").gameObject.SetActive(true);
        transform.Find("Panel_Bottom/Propaganda_Messages/Deselected/Button_Propaganda_1").gameObject.SetActive(false);

        selectedPropaganda = 1;
    }

    public void Select_Propaganda_2() {
        ResetPropagandaColors();

        transform.Find("Panel_Bottom/Propaganda_Messages/Selected/Button_Propaganda_2").gameObject.SetActive(true);
        transform.Find("Panel_Bottom/Propaganda_Messages/Deselected/Button_Propaganda_2").gameObject.SetActive(false);
        
        selectedPropaganda = 2;
    }

    public void Select_Propaganda_3() {
        ResetPropagandaColors();

        transform.Find("Panel_Bottom/Propaganda_Messages/Selected/Button_Propaganda_3").gameObject.SetActive(true);
        transform.Find("Panel_Bottom/Propaganda_Messages/Deselected/Button_Propaganda_3").gameObject.SetActive(false);

        selectedPropaganda = 3;
    }

    public void Select_Propaganda_4() {
        ResetPropagandaColors();

        transform.Find("Panel_Bottom/Propaganda_Messages/Selected/Button_Propaganda_4").gameObject.SetActive(true);
        transform.Find("Panel_Bottom/Propaganda_Messages/Deselected/Button_Propaganda_4").gameObject.SetActive(false);
        
        selectedPropaganda = 4;
    }

    public void Select_Propaganda_5() {
        ResetPropagandaColors();

        transform.Find("Panel_Bottom/Propaganda_Messages/Selected/Button_Propaganda_5").gameObject.SetActive(true);
        transform.Find("Panel_Bottom/Propaganda_Messages/Deselected/Button_Propaganda_5").gameObject.SetActive(false);

        selectedPropaganda = 5;
    }

    public void Select_Propaganda_6() {
        ResetPropagandaColors();

        transform.Find("Panel_Bottom/Propaganda_Messages/Selected/Button_Propaganda_6").gameObject.SetActive(true);
        transform.Find("Panel_Bottom/Propaganda_Messages/Deselected/Button_Propaganda_6").gameObject.SetActive(false);

        selectedPropaganda = 6;
    }
    /// <summary>
    /// Puts the vector group into its all-deselected state; it runs at the start of each
    /// SelectVector method and leaves selectedVector unchanged.
    /// </summary>
    public void ResetVectorColors() {
        transform.Find("Panel_Bottom/Vectors/Selected/Button_Flyers_Selected").gameObject.SetActive(false);
        transform.Find("Panel_Bottom/Vectors/Selected/Button_Tweet_Selected").gameObject.SetActive(false);
        transform.Find("Panel_Bottom/Vectors/Selected/Button_Lobbyist_Selected").gameObject.SetActive(false);

        transform.Find("Panel_Bottom/Vectors/Deselected/Button_Flyers_Deselected").gameObject.SetActive(true);
        transform.Find("Panel_Bottom/Vectors/Deselected/Button_Tweet_Deselected").gameObject.SetActive(true);
        transform.Find("Panel_Bottom/Vectors/Deselected/Button_Lobbyist_Deselected").gameObject.SetActive(true);
    }

    /// <summary>
    /// Puts all six message pairs into their deselected state without touching selectedPropaganda.
    /// </summary>
    public void ResetPropagandaColors() {
        transform.Find("Panel_Bottom/Propaganda_Messages/Selected/Button_Propaganda_1").gameObject.SetActive(false);
        transform.Find("Panel_Bottom/Propaganda_Messages/Selected/Button_Propaganda_2").gameObject.SetActive(false);
        transform.Find("Panel_Bottom/Propaganda_Messages/Selected/Button_Propaganda_3").gameObject.SetActive(false);
        transform.Find("Panel_Bottom/Propaganda_Messages/Selected/Button_Propaganda_4").gameObject.SetActive(false);
        transform.Find("Panel_Bottom/Propaganda_Messages/Selected/Button_Propaganda_5").gameObject.SetActive(false);
        transform.Find("Panel_Bottom/Propaganda_Messages/Selected/Button_Propaganda_6").gameObject.SetActive(false);

        transform.Find("Panel_Bottom/Propaganda_Messages/Deselected/Button_Propaganda_1").gameObject.SetActive(true);
        transform.Find("Panel_Bottom/Propaganda_Messages/Deselected/Button_Propaganda_2").gameObject.SetActive(true);
        transform.Find("Panel_Bottom/Propaganda_Messages/Deselected/Button_Propaganda_3").gameObject.SetActive(true);
        transform.Find("Panel_Bottom/Propaganda_Messages/Deselected/Button_Propaganda_4").gameObject.SetActive(true);
        transform.Find("Panel_Bottom/Propaganda_Messages/Deselected/Button_Propaganda_5").gameObject.SetActive(true);
        transform.Find("Panel_Bottom/Propaganda_Messages/Deselected/Button_Propaganda_6").gameObject.SetActive(true);

    }

    /// <summary>
    /// Needs at least six strings: entry 0 goes to button 1 through entry 5 to button 6, and
    /// entries past the sixth are ignored. Both the Selected and Deselected copies get the same
    /// text, so a message reads the same whichever copy is visible.
    /// </summary>
    public void ResetPropagandaTexts( List<string> texts ) {
        transform.Find("Panel_Bottom/Propaganda_Messages/Selected/Button_Propaganda_1/Text").GetComponent<Text>().text = texts[0];
        transform.Find("Panel_Bottom/Propaganda_Messages/Selected/Button_Propaganda_2/Text").GetComponent<Text>().text = texts[1];
        transform.Find("Panel_Bottom/Propaganda_Messages/Selected/Button_Propaganda_3/Text").GetComponent<Text>().text = texts[2];
        transform.Find("Panel_Bottom/Propaganda_Messages/Selected/Button_Propaganda_4/Text").GetComponent<Text>().text = texts[3];
        transform.Find("Panel_Bottom/Propaganda_Messages/Selected/Button_Propaganda_5/Text").GetComponent<Text>().text = texts[4];
        transform.Find("Panel_Bottom/Propaganda_Messages/Selected/Button_Propaganda_6/Text").GetComponent<Text>().text = texts[5];

        transform.Find("Panel_Bottom/Propaganda_Messages/Deselected/Button_Propaganda_1/Text").GetComponent<Text>().text = texts[0];
        transform.Find("Panel_Bottom/Propaganda_Messages/Deselected/Button_Propaganda_2/Text").GetComponent<Text>().text = texts[1];
        transform.Find("Panel_Bottom/Propaganda_Messages/Deselected/Button_Propaganda_3/Text").GetComponent<Text>().text = texts[2];
        transform.Find("Panel_Bottom/Propaganda_Messages/Deselected/Button_Propaganda_4/Text").GetComponent<Text>().text = texts[3];
        transform.Find("Panel_Bottom/Propaganda_Messages/Deselected/Button_Propaganda_5/Text").GetComponent<Text>().text = texts[4];
        transform.Find("Panel_Bottom/Propaganda_Messages/Deselected/Button_Propaganda_6/Text").GetComponent<Text>().text = texts[5];
    }

    /// <summary>
    /// The cast truncates toward zero, so 12.9 shows as 12s and a negative time above -1, such as
    /// -0.5, shows as 0s.
    /// </summary>
    public void UpdateTimer( float time ) {
        transform.Find("Panel_Bottom/Time/Text_TimeLeft").GetComponent<Text>().text = "" + ((int) time) + "s";
    }

    // Use this for initialization
    void Start () {
        // Throws if no object named GameManager exists or it lacks the component.
        mgr = GameObject.Find("GameManager").gameObject.GetComponent<Populism.GameManager>();

        // The strings are fetched twice, once for this log line and again for the labels.
        Debug.Log(string.Join(", ", mgr.getPropagandaStrings().ToArray()));
        // Filling both copies first means the buttons activated below already show their messages.
        ResetPropagandaTexts(mgr.getPropagandaStrings());

        // Establishes the initial highlight and field values, overriding whatever the scene left
        // active.
        SelectVector_Flyers();
        Select_Propaganda_1();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
