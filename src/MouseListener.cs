/*
 * On a Fire1 click outside a one-second cooldown, reads the HUD's selected propaganda id and
 * vector, then builds a Propaganda from the game manager's values for that id. It spawns the
 * chosen carrier at the mouse ray origin: a flyer explosion with twenty paper sprites, four
 * diagonal tweets, or a walking lobbyist. The paper sprites are tracked in one list, faded each
 * frame against a shared timer, and destroyed together when that timer reaches zero. Start needs
 * an object named GameManager in the scene.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using UnityEngine;

public class MouseListener : MonoBehaviour
{
    public GameObject flyer_Prefab;
    public GameObject tweet_Prefab;

    private CSVReader reader;
    private GameObject objPrefab;
    /// <summary>
    /// These serve as vector indices and sound ids. Flyers compare the cast vector with them, while
    /// tweets and lobbyists compare it with the enum directly.
    /// </summary>
    private const int Flyer = 0;
    private const int Twitter = 1;
    private const int Lobbyist = 2;
    public GameObject PlayerHUD;
    private Populism.GameManager manager;
    private List<GameObject> papers;

    /// <summary>
    /// Each paper gets a random push on each axis of between -0.01 and 0.01, that is (value - 0.5)
    /// * 0.02.
    /// </summary>
    private float pushBase = 0.02f;
    private float paperLifetime = 0.75f;

    /// <summary>
    /// Seconds between throws. nextFire holds the earliest Time.time at which a click is accepted.
    /// </summary>
    private float fireCooldown = 1.0f;
    private float nextFire = 0.0f;


    void Start()
    {
        manager = GameObject.Find("GameManager").gameObject.GetComponent<Populism.GameManager>();
        papers = new List<GameObject>();
    }

    void Update ()
    {


        // Destroy papers
        paperLifetime -= Time.deltaTime;

        // Clearing the list after destroying the papers keeps the fade loop below from touching
        // destroyed objects.
        if (paperLifetime <= 0 && papers.Count > 0)
        {
            foreach (GameObject p in papers)
            {
                Destroy(p);
            } 
            papers.RemoveAll(p => true);
        }

        if(papers.Count > 0) {
            foreach (GameObject p in papers)
            {
                // Reading renderer.material gives each paper its own material instance, so fading
                // one leaves the others unchanged.
                Color c = p.GetComponent<Renderer>().material.color;
                // Fades from 1 to 0. With 0.375 s left, alpha is 0.5. Keep 0.75 equal to the
                // lifetime set in the field and on each throw.
                c.a = paperLifetime / 0.75f;
                p.GetComponent<Renderer>().material.SetColor("_Color", c);
            } 
        }

        if (Input.GetButtonDown("Fire1")
        && Time.time > nextFire) {

            // Example: a click at 10.2 s blocks throws until after 11.2 s. Ignored clicks in
            // between do not extend the wait.
            nextFire = Time.time + fireCooldown;

            // Create ray from mouse 
            Ray mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);

            // Get selected prop ID
            int id = this.PlayerHUD.GetComponent<PlayerHUD>().selectedPropaganda;
            Debug.Log("Selected Prop " + id);
            List<string> values = manager.getPropagandaValues(id);
            Debug.Log(String.Join(";",values.ToArray()));

            // The first five fields of the row become the message. The config writes decimals with a
            // dot in any locale; float.Parse throws on a bad or missing field.
            Propaganda p = new Propaganda(float.Parse(values[0], CultureInfo.InvariantCulture), float.Parse(values[1], CultureInfo.InvariantCulture), float.Parse(values[2], CultureInfo.InvariantCulture), float.Parse(values[3], CultureInfo.InvariantCulture), float.Parse(values[4], CultureInfo.InvariantCulture));


            // Throw Flyers
            if ((int)this.PlayerHUD.GetComponent<PlayerHUD>().selectedVector == Flyer)
            {
                manager.playSound(Flyer);

                // Restarts the shared fade timer for the new batch.
                paperLifetime = 0.75f;
                papers = new List<GameObject>();

                GameObject paper_Prefab = Resources.Load<GameObject>("paper-anim");

                for(int i = 0; i < 20; i++) {
                    GameObject obj = (GameObject) Instantiate(paper_Prefab, mouseRay.origin, Quaternion.identity);
                    obj.GetComponent<Rigidbody2D>().AddForce(new Vector2((UnityEngine.Random.value - 0.5f) * pushBase, (UnityEngine.Random.value - 0.5f) * pushBase));

                    Animator anim = obj.GetComponent<Animator>();
                    // Starting each paper's animation at a random normalized time keeps the twenty
                    // papers out of step.
                    anim.Play(anim.GetCurrentAnimatorStateInfo(0).shortNameHash, 0, UnityEngine.Random.value);
                    papers.Add(obj);
                }

                // Spawn the explosion that carries the propaganda
                GameObject instantiatedPrefab = (GameObject) Instantiate(flyer_Prefab, mouseRay.origin, Quaternion.identity);
                // Only this explosion receives the message; the paper sprites carry none.
                instantiatedPrefab.GetComponent<Flyer_Explosion>().propaganda = p;
            }


            // Throw tweets
            if (this.PlayerHUD.GetComponent<PlayerHUD>().selectedVector == vectors.tweet)
            {

                manager.playSound(Twitter);

                GameObject upLeft = (GameObject) Instantiate(tweet_Prefab, mouseRay.origin, Quaternion.identity);
                GameObject upRight = (GameObject) Instantiate(tweet_Prefab, mouseRay.origin, Quaternion.identity);
                GameObject downRight = (GameObject) Instantiate(tweet_Prefab, mouseRay.origin, Quaternion.identity);
                GameObject downLeft = (GameObject) Instantiate(tweet_Prefab, mouseRay.origin, Quaternion.identity);

                upLeft.GetComponent<SpriteRenderer>().flipX = true;
                downLeft.GetComponent<SpriteRenderer>().flipX = true;

                GameObject[] objs = new GameObject[] {upLeft, upRight, downRight, downLeft};
                // Each tweet copy needs a Flyer_Explosion component, which holds the message and
                // removes the copy when its lifetime ends.
                foreach(GameObject o in objs)
                    o.GetComponent<Flyer_Explosion>().propaganda = p;

                // The velocities are set directly, so the four tweets leave along the diagonals at
                // equal speed, √18 ≈ 4.24 units per second.
                upLeft.GetComponent<Rigidbody2D>().velocity = new Vector2(-3, 3);
                upRight.GetComponent<Rigidbody2D>().velocity = new Vector2(3, 3);
                downRight.GetComponent<Rigidbody2D>().velocity = new Vector2(3, -3);
                downLeft.GetComponent<Rigidbody2D>().velocity = new Vector2(-3, -3);
            }

            // Throw Lobbyists
            if (this.PlayerHUD.GetComponent<PlayerHUD>().selectedVector == vectors.lobbyist)
            {
                manager.playSound(Lobbyist);

                GameObject walk_Prefab = Resources.Load<GameObject>("walking_man");
                GameObject instantiatedPrefab = (GameObject)Instantiate(walk_Prefab, mouseRay.origin, Quaternion.identity);
                // Shader.Find returns null if no shader with this name is included in the build.
                instantiatedPrefab.GetComponent<playerController>().ParametrizedStart(Shader.Find("Custom/WhiteJacketShader"), p);
                // delta is set after ParametrizedStart, so it overrides any value that call
                // assigned.
                instantiatedPrefab.GetComponent<playerController>().delta = 25;
            }
        }

    }
}
