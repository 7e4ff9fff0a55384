using System.Collections.Generic;
using UnityEngine;

namespace Populism {

    /// <summary>
    /// Runs the round: holds the messages of Config/Propaganda, plays the sounds, spawns the crowd
    /// from Config/Stereotypes and counts the round time down on the HUD.
    /// </summary>
    public class GameManager : MonoBehaviour {

        public GameObject PlayerHUD;
        /// <summary>
        /// 0 flyers, 1 tweet, 2 lobbyist, as MouseListener plays them.
        /// </summary>
        public AudioClip[] sounds;
        public string goal;
        public int citizens = 12;
        /// <summary>
        /// Seconds left in the round.
        /// </summary>
        public float roundTime = 60;

        private PlayerHUD hud;
        /// <summary>
        /// Rows id|text|empathy|reason|greed|fun|fear in file order.
        /// </summary>
        private List<List<string>> propaganda;

        // Read before PlayerHUD.Start asks for the texts.
        void Awake() {
            propaganda = new CSVReader().parseCSV("Config/Propaganda");
            propaganda.RemoveAll(row => row[0] == "");
        }

        void Start() {
            hud = PlayerHUD.GetComponent<PlayerHUD>();
            hud.SetGoalText(goal);

            List<string> types = new List<string>();
            foreach( List<string> row in new CSVReader().parseCSV("Config/Stereotypes") ) {
                if( row[0] != "" ) types.Add(row[0]);
            }

            GameObject walk_Prefab = Resources.Load<GameObject>("walking_man");
            for( int i = 0; i < citizens; i++ ) {
                // A random point on the screen, in the plane z = 0 in front of the camera.
                Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(Random.value * Screen.width, Random.value * Screen.height, -Camera.main.transform.position.z));
                GameObject citizen = (GameObject) Instantiate(walk_Prefab, pos, Quaternion.identity);
                citizen.GetComponent<playerController>().ParametrizedStart(types[i % types.Count]);
            }
        }

        void Update() {
            roundTime -= Time.deltaTime;
            hud.UpdateTimer(roundTime);
        }

        public List<string> getPropagandaStrings() {
            return propaganda.ConvertAll(row => row[1]);
        }

        /// <summary>
        /// The five scores of the row with this id, in Attributes order; empty for an unknown id.
        /// </summary>
        public List<string> getPropagandaValues(int id) {
            List<string> row = propaganda.Find(r => r[0] == "" + id);
            return row == null ? new List<string>() : row.GetRange(2, 5);
        }

        public void playSound(int i) {
            GetComponent<AudioSource>().PlayOneShot(sounds[i]);
        }
    }
}
