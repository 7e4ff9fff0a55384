/*
 * Moves a citizen sprite around the screen and tracks how propaganda shifts it. One of two setup
 * calls gives it a five-part attribute profile, read either from a stereotypes table or supplied
 * directly for a lobbyist, and a random walking direction. Each frame it may turn, steps in its
 * direction and wraps across screen edges. When two citizens collide they reverse; one of them
 * then compares the profiles and nudges both delta totals, or, if a lobbyist is involved, applies
 * the lobbyist's profile through encounterPropaganda. Hovering the cursor over a citizen draws its
 * five attributes as small bars.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public enum Attributes {empathy, reason, greed, fun, fear};

public class playerController : MonoBehaviour {

    /// <summary>
    /// Probability that an expired timer picks a new direction; the new draw can repeat the old
    /// one.
    /// </summary>
    private const float randomChange = 0.5f;

    /// <summary>
    /// Walking speed in world units per second, e.g. 0.6 × 0.016 s ≈ 0.0096 units per frame at 60
    /// fps.
    /// </summary>
    private const float lerpValue = 0.6f;
    /// <summary>
    /// Base share of the largest attribute gap that a meeting moves a citizen's delta.
    /// </summary>
    private const float meetPercent = 0.1f;
    
    private Animator animator;
    private Transform t;
    private Camera cam;
    /// <summary>
    /// Seconds until the next possible turn, always reset to between 1 and 3.
    /// </summary>
    private float targetTime;
    /// <summary>
    /// Six solid-colour styles in the order white, red, blue, green, cyan, black; OnGUI addresses
    /// them by index 0 to 5.
    /// </summary>
    private List<GUIStyle> styles;
    private Propaganda prop;
    /// <summary>
    /// Recomputed every frame in Update from the cursor test and read by OnGUI.
    /// </summary>
    private bool showGui = false;
    /// <summary>
    /// Set to true only by the shader overload of ParametrizedStart.
    /// </summary>
    public bool isLobbyist = false;
    /// <summary>
    /// Running total of influence received, exposed through delta.
    /// </summary>
    private float curDelta = 0;

    /// <summary>
    /// Each style's background is a 1x1 texture of one colour, which the GUI stretches to fill the
    /// label rect.
    /// </summary>
    private void initStyles() {
        styles = new List<GUIStyle>();
        Color[] colors = {Color.white, Color.red, Color.blue, Color.green, Color.cyan, Color.black};
        foreach( Color col in colors ) {
            Texture2D texture = new Texture2D (1, 1);
            texture.SetPixel(0, 0, col);
            texture.wrapMode = TextureWrapMode.Repeat;
            texture.Apply();
            GUIStyle style = new GUIStyle();
            style.normal.background = texture;
            styles.Add(style);
        }   
    }
    /// <summary>
    /// Lobbyist setup: the caller supplies the profile and shader instead of reading the
    /// stereotypes table. One of the two overloads has to run before Update, which uses animator, t
    /// and cam.
    /// </summary>
    public void ParametrizedStart( Shader shader, Propaganda setProp ) {
        animator = GetComponent<Animator>();
        t = GetComponent<Transform>();
        cam = Camera.main;
        isLobbyist = true;

        prop = setProp;
        Renderer rend = GetComponent<Renderer>();
        rend.material.shader = shader;
        rend.material.SetTexture("_Mask", Resources.Load<Texture2D>("walk_cycle_mask"));

        initStyles();

        // Floors a value in [0,1] times 4 to pick 0 up, 1 right, 2 down or 3 left; Update sends
        // any other value to the left case.
        animator.SetInteger("Direction", Mathf.FloorToInt(Random.value * 4.0f));
        // The first turn check comes 1 to 3 seconds later.
        targetTime = Random.value * 2.0f + 1.0f;
    }

    /// <summary>
    /// Citizen setup from the stereotypes table: the row whose first column equals type provides
    /// the profile and hue.
    /// </summary>
    public void ParametrizedStart( string type ) {
        animator = GetComponent<Animator>();
        t = GetComponent<Transform>();
        cam = Camera.main;

        CSVReader csvReader = new CSVReader();
        List<List<string>> records = csvReader.parseCSV("Config/Stereotypes");
        foreach( List<string> line in records ) {
            // Every matching row is applied, so with duplicates the last one wins; with none, prop
            // stays unset and the shader is left unchanged.
            if( line[0].Equals(type) ) { // found our stereotype
                prop = new Propaganda();
                // Columns 1 to 5 map to empathy, reason, greed, fun and fear; the invariant
                // culture makes a period the decimal separator whatever the machine locale.
                prop.empathy = float.Parse(line[1], CultureInfo.InvariantCulture);
                prop.reason = float.Parse(line[2], CultureInfo.InvariantCulture);
                prop.greed = float.Parse(line[3], CultureInfo.InvariantCulture);
                prop.fun = float.Parse(line[4], CultureInfo.InvariantCulture);
                prop.fear = float.Parse(line[5], CultureInfo.InvariantCulture);


                Shader shader = Shader.Find("Custom/HSVShader");
                Renderer rend = GetComponent<Renderer>();
                rend.material.shader = shader;
                // Column 6 feeds the shader's hue shift, tinting this stereotype's sprites.
                rend.material.SetFloat("_HueShift", float.Parse(line[6], CultureInfo.InvariantCulture));
                rend.material.SetTexture("_Mask", Resources.Load<Texture2D>("walk_cycle_mask"));
            }
        }

        initStyles();
        animator.SetInteger("Direction", Mathf.FloorToInt(Random.value * 4.0f));
        targetTime = Random.value * 2.0f + 1.0f;

        Debug.Log("" + t.position.z);
    }

    // Update is called once per frame
    void Update () {
        // The ray's origin lies under the cursor, and OverlapPoint takes only its x and y, so the
        // hover test is a plain 2D containment check against this object's box.
        Ray cameraRay = Camera.main.ScreenPointToRay(Input.mousePosition);
        BoxCollider2D coll = GetComponent<BoxCollider2D>();

        if( coll.OverlapPoint(cameraRay.origin) ) {
            showGui = true;
        } else {
            showGui = false;
        }

        // Countdown driven by frame time; on expiry a draw against randomChange decides whether to
        // redraw the direction.
        targetTime -= Time.deltaTime;
        if( targetTime <= 0 ) {
            if( Random.value <= randomChange) {
                animator.SetInteger("Direction", Mathf.FloorToInt(Random.value * 4.0f));
            }

            targetTime = Random.value * 2.0f + 1.0f;
        }

        // Works on a copy of the position and writes it back once at the end.
        Vector3 pos = t.position;
        switch( animator.GetInteger("Direction") ) {
            case 0: // up
                pos.y += lerpValue * Time.deltaTime;
                // if soon to be offscreen, wraparound
                Vector3 screenPos1 = cam.WorldToScreenPoint(pos);
                // Past the top edge, y jumps to the world y of the bottom-left screen corner, so
                // the citizen re-enters from the bottom; only the moving axis is changed.
                if( screenPos1.y > Screen.height ) {
                    Vector3 newWorld = cam.ScreenToWorldPoint(new Vector2(0,0));
                    pos.y = newWorld.y;
                }

                break;
            case 1: // right
                pos.x += lerpValue * Time.deltaTime;
                // if soon to be offscreen, wraparound
                Vector3 screenPos2 = cam.WorldToScreenPoint(pos);
                if( screenPos2.x > Screen.width ) {
                    Vector3 newWorld = cam.ScreenToWorldPoint(new Vector2(0,0));
                    pos.x = newWorld.x;
                }

                break;
            case 2: // down
                pos.y -= lerpValue * Time.deltaTime;
                // if soon to be offscreen, wraparound
                Vector3 screenPos3 = cam.WorldToScreenPoint(pos);
                if( screenPos3.y < 0.0f ) {
                    // A bottom exit re-enters at the top: the world y of screen point (0,
                    // Screen.height).
                    Vector3 newWorld = cam.ScreenToWorldPoint(new Vector2(0,Screen.height));
                    pos.y = newWorld.y;
                }


                break;
            default: // left
                pos.x -= lerpValue * Time.deltaTime;
                // if soon to be offscreen, wraparound
                Vector3 screenPos4 = cam.WorldToScreenPoint(pos);
                if( screenPos4.x < 0.0f ) {
                    // A left exit re-enters at the world x of the right screen edge.
                    Vector3 newWorld = cam.ScreenToWorldPoint(new Vector2(Screen.width, 0));
                    pos.x = newWorld.x;
                }

                break;
        }
        t.position = pos;
    }

    /// <summary>
    /// Picks the attribute where the two profiles differ most; the strict comparison keeps the
    /// lowest index on ties. Returns the factor applied to the other citizen, which the caller
    /// shows as a popup.
    /// </summary>
    private float calcCollision(playerController other) {
        int maxIndex = -1;
        float maxDelta = -1;
        for( int i = 0; i < 5; ++i ) {
            if( Mathf.Abs(this.propaganda.getByIndex(i) - other.propaganda.getByIndex(i)) > maxDelta ) {
                maxDelta = Mathf.Abs(this.propaganda.getByIndex(i) - other.propaganda.getByIndex(i));
                maxIndex = i;
            }
        }

        if( maxIndex < 0 )
            return 0;

        // check if either one is a lobbyist
        if( this.isLobbyist || other.isLobbyist ) {
            // The lobbyist's profile acts on the other citizen through encounterPropaganda, which
            // shows its own popup; returning 0 keeps the caller from showing a second one.
            if( this.isLobbyist )
                other.encounterPropaganda(this.propaganda);
            else
                this.encounterPropaganda(other.propaganda);
            return 0;
        }

        float affect = 0;
        // Doubles the step when this citizen's delta is already negative.
        affect = meetPercent * (this.delta < 0 ? 2 : 1);

        // Worked example: greed 0.2 here versus 0.8 there gives maxDelta 0.6; with both deltas at
        // 0, this side gets -0.1 × 0.6 = -0.06 and the other side +0.06.
        if( this.propaganda.getByIndex(maxIndex) < other.propaganda.getByIndex(maxIndex) )
            affect *= -1;
        
        this.delta += affect * maxDelta;
        

        affect = meetPercent * (other.delta < 0 ? 2 : 1);
        if( this.isLobbyist ){ affect *= 5; }

        if( other.propaganda.getByIndex(maxIndex) < this.propaganda.getByIndex(maxIndex) )
            affect *= -1;
            
        other.delta += affect * maxDelta;

        // This is the other side's factor before multiplying by maxDelta, e.g. 0.1 rather than
        // 0.06.
        return affect;
    }

    /// <summary>
    /// Scores the event as the sum of element-wise products with this profile, e.g. event fear 1
    /// against own fear 0.4 gives 0.4, and adds the score to the delta. A zero score changes
    /// nothing and shows no popup; any other score adds a new DeltaGuiFb component on each call.
    /// </summary>
    public float encounterPropaganda(Propaganda evt) {
        float change = (evt * this.propaganda).getSum();

        if( change == 0 ) {
            return 0.0f;
        }

        // text fb above self
        DeltaGuiFb deltaGui = gameObject.AddComponent<DeltaGuiFb>();
        deltaGui.ParametrizedStart(change);

        this.curDelta += change;

        return change;
    }

    void OnCollisionEnter2D(Collision2D coll) {
        // orient opposite direction
        animator.SetInteger("Direction", (animator.GetInteger("Direction") + 2) % 4);

        // Both citizens get this callback. Only the one nearer the world origin handles the meeting,
        // so it counts once and shows one popup; with equal distances neither does.
        if( coll.gameObject.tag.Equals("Entity")
        && t.position.sqrMagnitude < coll.gameObject.GetComponent<Transform>().position.sqrMagnitude ) {
            
            // Assumes the other Entity carries a playerController with its profile set.
            float change = calcCollision(coll.gameObject.GetComponent<playerController>());

            // The popup shows on this citizen only, though both deltas may have changed.
            if( change != 0 ) {
                DeltaGuiFb deltaGui = gameObject.AddComponent<DeltaGuiFb>();
                deltaGui.ParametrizedStart(change);
            }
        }
    }

    public void OnGUI() {
        if(showGui)
        {
            // GUI rects measure y from the top while screen points measure from the bottom, hence
            // Screen.height minus screenPos.y below.
            Vector3 screenPos = cam.WorldToScreenPoint(t.position);
            GUI.Box(new Rect(screenPos.x-22, Screen.height - screenPos.y-(16+18), 40, 20), "");
            GUI.Label(new Rect(screenPos.x-18, Screen.height - screenPos.y-(14+16), 32, 12), "", styles[0]); // white
            // Bar width is 30 pixels per attribute unit, so a value of 1 nearly fills the 32-pixel
            // white backing; the bars sit 2 pixels apart.
            GUI.Label(new Rect(screenPos.x-17, Screen.height - screenPos.y-13-16, 30*prop.empathy, 2), "", styles[1]); // red
            GUI.Label(new Rect(screenPos.x-17, Screen.height - screenPos.y-11-16, 30*prop.reason, 2), "", styles[2]); // blue
            GUI.Label(new Rect(screenPos.x-17, Screen.height - screenPos.y-9-16, 30*prop.greed, 2), "", styles[3]); // green
            GUI.Label(new Rect(screenPos.x-17, Screen.height - screenPos.y-7-16, 30*prop.fun, 2), "", styles[4]); // cyan
            GUI.Label(new Rect(screenPos.x-17, Screen.height - screenPos.y-5-16, 30*prop.fear, 2), "", styles[5]); // black
        }

    }

    /// <summary>
    /// Read and written by other citizens in calcCollision.
    /// </summary>
    public Propaganda propaganda {
        get { return prop; }
        set { this.prop = value; }
        
    }    

    /// <summary>
    /// Changed by calcCollision on both sides and by encounterPropaganda.
    /// </summary>
    public float delta {
        get { return this.curDelta; }
        set { this.curDelta = value; }
    }

}
