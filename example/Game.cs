// The host's part of the game, which Unity would play: it builds the scene and the prefabs, runs
// the frames, and takes the player's mouse and HUD buttons from standard input a line at a time:
//   click X Y     the pointer at screen pixel X,Y (y upward), Fire1 pressed; one frame runs
//   mouse X Y     the pointer moves; one frame runs
//   button NAME   the HUD button whose OnClick calls PlayerHUD.NAME; one frame runs
//   wait S        S seconds of frames at 1/60 s
// After each line it prints what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the game from standard input. Build must run before anything else, because Show and the
/// button command find the HUD object by name.
/// </summary>
public static class Game {

    public static void Main() {
        // Build, then one Step so that every behaviour's Start runs before the first screen is
        // printed; GameManager only spawns the crowd in its Start.
        Build();
        Host.Step();
        Show();
        string line;
        while( (line = Console.ReadLine()) != null ) {
            // RemoveEmptyEntries lets several spaces separate words. An empty line gives no words
            // and falls through to the not-understood branch.
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            float x = 0, y = 0;
            // xy is true only for exactly three words whose second and third parse as
            // invariant-culture floats, so "click 1,5 2" and "click 1 2 3" both fail.
            bool xy = w.Length == 3 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                && float.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
            // Only names beginning with "Select" are looked up, and only a public PlayerHUD method
            // with no parameters matches. Any other name leaves button null, which skips the
            // button branch.
            MethodInfo button = w.Length == 2 && w[1].StartsWith("Select") ? typeof(PlayerHUD).GetMethod(w[1], new Type[0]) : null;
            if( w.Length > 0 && w[0] == "click" && xy ) {
                Host.Click(x, y);
            } else if( w.Length > 0 && w[0] == "mouse" && xy ) {
                Host.Point(x, y);
            } else if( w.Length > 0 && w[0] == "button" && button != null ) {
                // Calls the method on the HUD as a button's OnClick would, then runs a single
                // frame so the selection takes effect before Show.
                button.Invoke(GameObject.Find("HUD").GetComponent<PlayerHUD>(), null);
                Host.Step();
            } else if( w.Length == 2 && w[0] == "wait" && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x) ) {
                Host.Wait(x);
            } else {
                Console.WriteLine("not understood; say click X Y, mouse X Y, button NAME (such as SelectVector_Tweet or Select_Propaganda_3) or wait S");
                // Skips Show, so a line that is not understood runs no frame.
                continue;
            }
            Show();
        }
    }

    /// <summary>
    /// The scene as Unity would load it: camera, GameManager, HUD, MouseListener, and the prefabs
    /// and textures that the scripts load or are handed.
    /// </summary>
    public static void Build() {
        // Clears the scene, the assets, the contacts and the clock, so a second Build does not
        // stack on the first.
        Host.Reset();
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        // Citizens spawn in the z = 0 plane, at a depth of minus this z, which puts them 10 units
        // in front of the camera.
        camera.transform.position = new Vector3(0, 0, -10);

        GameObject hud = new GameObject("HUD");
        hud.AddComponent<PlayerHUD>();
        // Each text sits at the path that Show later reads back through HudText.
        Widget(hud, "Panel_Top/Text_Goal").AddComponent<Text>();
        Widget(hud, "Panel_Bottom/Time/Text_TimeLeft").AddComponent<Text>();
        foreach( string v in new[] { "Flyers", "Tweet", "Lobbyist" } ) {
            Widget(hud, "Panel_Bottom/Vectors/Selected/Button_" + v + "_Selected");
            Widget(hud, "Panel_Bottom/Vectors/Deselected/Button_" + v + "_Deselected");
        }
        for( int i = 1; i <= 6; i++ ) {
            Widget(hud, "Panel_Bottom/Propaganda_Messages/Selected/Button_Propaganda_" + i + "/Text").AddComponent<Text>();
            Widget(hud, "Panel_Bottom/Propaganda_Messages/Deselected/Button_Propaganda_" + i + "/Text").AddComponent<Text>();
        }

        GameObject manager = new GameObject("GameManager");
        manager.AddComponent<AudioSource>();
        // AddComponent runs Awake at once, but Start waits for the first Step, by which time
        // PlayerHUD and goal below are set.
        Populism.GameManager gm = manager.AddComponent<Populism.GameManager>();
        gm.PlayerHUD = hud;
        gm.goal = "Win the crowd over before the time runs out";
        // The order matters: playSound uses index 0 for flyers, 1 for tweet and 2 for lobbyist.
        gm.sounds = new[] { new AudioClip { name = "flyers" }, new AudioClip { name = "tweet" }, new AudioClip { name = "lobbyist" } };

        // Asset takes the object out of the scene, so components added afterwards get no Awake and
        // no frames. The "walking_man" path is what GameManager loads.
        GameObject man = Host.Asset(new GameObject("walking_man") { tag = "Entity" }, "walking_man");
        man.AddComponent<SpriteRenderer>();
        man.AddComponent<Animator>();
        man.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 1);
        man.AddComponent<Rigidbody2D>();
        man.AddComponent<playerController>();

        GameObject paper = Host.Asset(new GameObject("paper-anim"), "paper-anim");
        paper.AddComponent<SpriteRenderer>();
        paper.AddComponent<Animator>().stateName = "flutter";
        paper.AddComponent<Rigidbody2D>();

        // Without a path, this prefab can only be reached through the MouseListener field set
        // below; the same holds for tweet.
        GameObject flyer = Host.Asset(new GameObject("flyer_explosion"));
        BoxCollider2D blast = flyer.AddComponent<BoxCollider2D>();
        blast.size = new Vector2(2, 2);
        // A trigger makes overlaps send OnTriggerEnter2D instead of OnCollisionEnter2D.
        blast.isTrigger = true;
        flyer.AddComponent<Flyer_Explosion>();

        GameObject tweet = Host.Asset(new GameObject("tweet"));
        tweet.AddComponent<SpriteRenderer>();
        tweet.AddComponent<Rigidbody2D>();
        BoxCollider2D bird = tweet.AddComponent<BoxCollider2D>();
        bird.size = new Vector2(0.4f, 0.4f);
        bird.isTrigger = true;
        tweet.AddComponent<Flyer_Explosion>();
        tweet.AddComponent<Animator>().stateName = "explode";
        tweet.AddComponent<Twix>();

        Host.Asset(new Texture2D(1, 1) { name = "walk_cycle_mask" }, "walk_cycle_mask");

        // MouseListener's Awake runs before its fields are assigned; they are set before its Start
        // in the next Step.
        MouseListener mouse = new GameObject("MouseListener").AddComponent<MouseListener>();
        mouse.PlayerHUD = hud;
        mouse.flyer_Prefab = flyer;
        mouse.tweet_Prefab = tweet;
    }

    /// <summary>
    /// The HUD's texts, each object in the scene at its screen point (repeats counted), and what
    /// OnGUI drew in the last frame.
    /// </summary>
    public static void Show() {
        Transform hud = GameObject.Find("HUD").transform;
        Console.WriteLine("goal: " + HudText(hud, "Panel_Top/Text_Goal") + " | time left: " + HudText(hud, "Panel_Bottom/Time/Text_TimeLeft")
            + " | selected: " + Shown(hud.Find("Panel_Bottom/Vectors/Selected")) + ", " + Shown(hud.Find("Panel_Bottom/Propaganda_Messages/Selected")));
        for( int i = 1; i <= 6; i++ ) {
            Console.WriteLine("  message " + i + ": " + HudText(hud, "Panel_Bottom/Propaganda_Messages/Selected/Button_Propaganda_" + i + "/Text"));
        }
        // Prefabs are not in the scene and widgets have parents, so only root objects other than
        // the HUD are listed, such as the camera, the GameManager and citizens.
        var things = Host.Roots.Where(o => o != hud.gameObject).Select(o => {
            Vector3 p = Camera.main.WorldToScreenPoint(o.transform.position);
            string line = o.name + " at (" + Mathf.RoundToInt(p.x) + ", " + Mathf.RoundToInt(p.y) + ")";
            playerController citizen = o.GetComponent<playerController>();
            Renderer look = o.GetComponent<Renderer>();
            if( citizen != null ) line += " delta " + citizen.delta.ToString("0.###", CultureInfo.InvariantCulture) + " " + citizen.propaganda;
            // Alpha is printed only when it is below 1.
            if( look != null && look.material.color.a < 1 ) line += " alpha " + look.material.color.a.ToString("0.##", CultureInfo.InvariantCulture);
            return line;
        });
        // Identical lines are grouped, so two citizens at the same rounded pixel with the same
        // delta and propaganda print once, with " x2".
        foreach( var same in things.GroupBy(s => s) ) {
            Console.WriteLine("  " + same.Key + (same.Count() > 1 ? " x" + same.Count() : ""));
        }
        // Step clears drawn before calling OnGUI, so this lists only the last frame.
        foreach( Drawn d in Host.drawn ) {
            Console.WriteLine("  gui " + d.kind + " \"" + d.text + "\" " + d.rect + " " + d.color + (d.fontSize > 0 ? " size " + d.fontSize : ""));
        }
    }

    private static GameObject Widget(GameObject root, string path) {
        Transform t = root.transform;
        foreach( string n in path.Split('/') ) {
            // Reuses an existing child or makes one parented to t, so shared prefixes such as
            // Panel_Bottom are built only once.
            t = t.Find(n) ?? new GameObject(n) { transform = { parent = t } }.transform;
        }
        return t.gameObject;
    }

    private static string HudText(Transform hud, string path) {
        // Transform.Find includes inactive children, so the deselected texts are reachable too. A
        // missing path or Text throws.
        return hud.Find(path).GetComponent<Text>().text;
    }

    private static string Shown(Transform panel) {
        // activeSelf ignores the parents, so a button counts as shown even when its panel is
        // inactive.
        return string.Join(" ", panel.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.gameObject.name));
    }
}
