using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The jobs through the scene as the example builds it and the stand-in's frame loop.
/// </summary>
public class GameTests {
    private readonly Populism.GameManager manager;
    private readonly PlayerHUD hud;
    private readonly StringWriter log = new StringWriter();

    public GameTests() {
        // A fixed seed makes the crowd's random screen positions the same in every run.
        UnityEngine.Random.InitState(7);
        // The stub's PlayOneShot writes "sound: <clip>" to the console, so the sounds are checked
        // in this log.
        Console.SetOut(log);
        Game.Build();
        manager = GameObject.Find("GameManager").GetComponent<Populism.GameManager>();
        hud = GameObject.Find("HUD").GetComponent<PlayerHUD>();
    }

    /// <summary>The round starts with no crowd, so that the citizens a test places are alone.</summary>
    private void StartAlone() {
        // This must come before the first Step, because GameManager.Start spawns the crowd during
        // that frame.
        manager.citizens = 0;
        Host.Step();
    }

    /// <summary>
    /// Instantiate runs Awake on the clone. Direction 0 walks up, 1 right, 2 down and 3 left, as
    /// the wrap test shows.
    /// </summary>
    private static playerController Citizen(float x, float y, int direction, string type = "worker") {
        GameObject o = (GameObject) UnityEngine.Object.Instantiate(Resources.Load<GameObject>("walking_man"), new Vector3(x, y, 0), Quaternion.identity);
        playerController c = o.GetComponent<playerController>();
        c.ParametrizedStart(type);
        o.GetComponent<Animator>().SetInteger("Direction", direction);
        return c;
    }

    private static GameObject[] All(string name) {
        // Host.Roots keeps the order of creation, so index 0 is the first object of that name that
        // was made.
        return Host.Roots.Where(o => o.name == name).ToArray();
    }

    private bool Shown(string path) {
        // activeSelf is read, so a button counts as shown even while a parent panel is hidden.
        return hud.transform.Find("Panel_Bottom/" + path).gameObject.activeSelf;
    }

    [Fact]
    public void RoundStartFillsTheHudAndSpawnsTheCrowd() {
        // The first frame starts every behaviour: the HUD takes in the texts and GameManager
        // spawns its 12 citizens.
        Host.Step();
        for( int i = 1; i <= 6; i++ ) {
            foreach( string copy in new[] { "Selected", "Deselected" } ) {
                Text text = hud.transform.Find("Panel_Bottom/Propaganda_Messages/" + copy + "/Button_Propaganda_" + i + "/Text").GetComponent<Text>();
                Assert.Equal(manager.getPropagandaStrings()[i - 1], text.text);
            }
        }
        Assert.Equal("Trust the experts", manager.getPropagandaStrings()[4]);
        Assert.True(Shown("Vectors/Selected/Button_Flyers_Selected") && Shown("Propaganda_Messages/Selected/Button_Propaganda_1"));
        Assert.Equal(manager.goal, hud.transform.Find("Panel_Top/Text_Goal").GetComponent<Text>().text);

        GameObject[] crowd = All("walking_man(Clone)");
        Assert.Equal(12, crowd.Length);
        // Citizen i gets stereotype row i % types.Count, so crowd[1] has the second row of
        // Config/Stereotypes.
        playerController student = crowd[1].GetComponent<playerController>();
        Assert.Equal("{empathy0.7, reason0.8, greed0.2, fun0.9, fear0.2}", student.propaganda.ToString());
        Assert.Equal(0.25f, crowd[1].GetComponent<Renderer>().material.GetFloat("_HueShift"));
        Assert.Equal("{empathy0.5, reason0.3, greed0.4, fun0.2, fear0.9}", crowd[11].GetComponent<playerController>().propaganda.ToString());
    }

    [Fact]
    public void TimerCountsDownInWholeSeconds() {
        Host.Step();
        Text left = hud.transform.Find("Panel_Bottom/Time/Text_TimeLeft").GetComponent<Text>();
        // 60 - 1/60 = 59.98 shows as 59s, and after 60 more frames 58.98 shows as 58s.
        Assert.Equal("59s", left.text);
        Host.Wait(1);
        Assert.Equal("58s", left.text);
        manager.roundTime = 0.001f;
        Host.Step();
        // 0.001 - 1/60 is just below zero and still shows 0s.
        Assert.Equal("0s", left.text);
    }

    [Fact]
    public void PropagandaValuesAreTheScoresOfThatId() {
        Assert.Equal(new[] { "0.3", "-0.1", "0", "1", "0" }, manager.getPropagandaValues(3));
        // There is no row with id 7, so the list is empty rather than null.
        Assert.Empty(manager.getPropagandaValues(7));
    }

    [Fact]
    public void ChoosingADeliveryShowsOnlyItsSelectedCopy() {
        StartAlone();
        hud.SelectVector_Tweet();
        foreach( string v in new[] { "Flyers", "Tweet", "Lobbyist" } ) {
            Assert.Equal(v == "Tweet", Shown("Vectors/Selected/Button_" + v + "_Selected"));
            Assert.Equal(v != "Tweet", Shown("Vectors/Deselected/Button_" + v + "_Deselected"));
        }
        Assert.Equal(vectors.tweet, hud.selectedVector);
    }

    [Fact]
    public void ChoosingAMessageSelectsOneAndTheNextThrowCarriesIt() {
        StartAlone();
        hud.Select_Propaganda_3();
        for( int i = 1; i <= 6; i++ ) {
            Assert.Equal(i == 3, Shown("Propaganda_Messages/Selected/Button_Propaganda_" + i));
            Assert.Equal(i != 3, Shown("Propaganda_Messages/Deselected/Button_Propaganda_" + i));
        }
        // Screen pixel (400, 300) is the centre of the 800 × 600 screen. The flyers are the
        // delivery chosen at the start.
        Host.Click(400, 300);
        Propaganda carried = GameObject.Find("flyer_explosion(Clone)").GetComponent<Flyer_Explosion>().propaganda;
        // The carried scores are those of row 3, as in the values test.
        Assert.Equal("{empathy0.3, reason-0.1, greed0, fun1, fear0}", carried.ToString());
    }

    [Fact]
    public void FlyersReachTheCitizenThereFadeAndCoolDown() {
        CultureInfo.CurrentCulture = new CultureInfo("de-DE"); // the config's dotted decimals read the same here
        StartAlone();
        playerController worker = Citizen(0, 0, 0);
        Host.Click(400, 300);
        Assert.Contains("sound: flyers", log.ToString());
        Assert.Equal(20, All("paper-anim(Clone)").Length);
        // The worker at the world origin sits under the centre of the screen, so it is reached on
        // the same frame.
        Assert.Equal(0.56f, worker.delta, 4);

        Host.Wait(0.25f);
        // The alpha is 2/3 after 0.25 s, and none of the papers are left after 0.75 s. This fits a
        // straight fade, 1 - 0.25 / 0.75.
        Assert.Equal(2 / 3f, All("paper-anim(Clone)")[0].GetComponent<Renderer>().material.color.a, 3);
        Host.Click(400, 300);
        // A second click during the cooldown spawns no new papers and plays no second sound.
        Assert.Equal(20, All("paper-anim(Clone)").Length);
        Assert.Single(log.ToString().Split('\n'), line => line == "sound: flyers");

        Host.Wait(0.5f);
        Assert.Empty(All("paper-anim(Clone)"));
        Assert.Empty(All("flyer_explosion(Clone)"));
        // The worker's delta is unchanged once the papers are gone, so the flyers reached it only
        // once.
        Assert.Equal(0.56f, worker.delta, 4);
    }

    [Fact]
    public void TweetsFlyOutAlongTheDiagonalsAndReachACitizen() {
        StartAlone();
        playerController worker = Citizen(1, 1, 0);
        hud.SelectVector_Tweet();
        Host.Click(400, 300);
        Assert.Contains("sound: tweet", log.ToString());
        GameObject[] tweets = All("tweet(Clone)");
        // The four tweets fly up-left, up-right, down-right and down-left at 3 units a second on
        // each axis. Only the leftward ones are flipped.
        Assert.Equal(new[] { "(-3, 3)", "(3, 3)", "(3, -3)", "(-3, -3)" }, tweets.Select(t => t.GetComponent<Rigidbody2D>().velocity.ToString()));
        Assert.Equal(new[] { true, false, false, true }, tweets.Select(t => t.GetComponent<SpriteRenderer>().flipX));

        // At (3, 3) per second a tweet reaches the worker at (1, 1) after about 1/3 s.
        Host.Wait(0.45f);
        Assert.Equal(0.56f, worker.delta, 4);
        Host.Wait(0.05f);
        Assert.Empty(All("tweet(Clone)"));
    }

    [Fact]
    public void TwixRemovesATweetOnceItsExplodeAnimationHasPlayed() {
        StartAlone();
        hud.SelectVector_Tweet();
        GameObject tweet = GameObject.Find("MouseListener").GetComponent<MouseListener>().tweet_Prefab;
        // With the lifetime raised to 5 s and a 2 s explode animation, the tweets vanish just
        // after 2 s, so the end of the animation removes them.
        tweet.GetComponent<Flyer_Explosion>().lifetime = 5;
        tweet.GetComponent<Animator>().stateLength = 2;
        Host.Click(400, 300);
        Host.Wait(1.95f);
        Assert.Equal(4, All("tweet(Clone)").Length);
        Host.Wait(0.1f);
        Assert.Empty(All("tweet(Clone)"));
    }

    [Fact]
    public void ALobbyistCarriesTheMessageToACitizenItMeets() {
        StartAlone();
        // The lobbyist appears at the centre, 0.3 from the worker, so their unit boxes overlap on
        // the next frame.
        playerController worker = Citizen(0.3f, 0, 0);
        hud.SelectVector_Lobbyist();
        Host.Click(400, 300);
        Assert.Contains("sound: lobbyist", log.ToString());
        // Index 0 is the worker placed above, so the lobbyist is the second clone.
        playerController lobbyist = All("walking_man(Clone)")[1].GetComponent<playerController>();
        Assert.True(lobbyist.isLobbyist);
        Assert.Equal("Custom/WhiteJacketShader", lobbyist.GetComponent<Renderer>().material.shader.name);
        Assert.Equal("{empathy-0.2, reason0.3, greed1, fun0.2, fear0}", lobbyist.propaganda.ToString());
        Assert.Equal(25, lobbyist.delta);
        Assert.Equal(0.56f, worker.delta, 4);
    }

    [Fact]
    public void AMessageAddsItsDotProductAndShowsItsSign() {
        StartAlone();
        playerController worker = Citizen(0, 0, 0);
        // The results are dot products with the worker's scores: empathy 0.6 gives 0.6, fear 0.6
        // gives -0.6, and both together give 0.
        Assert.Equal(0.6f, worker.encounterPropaganda(new Propaganda(1, 0, 0, 0, 0)), 5);
        Assert.Equal(-0.6f, worker.encounterPropaganda(new Propaganda(0, 0, 0, 0, -1)), 5);
        Assert.Equal(0, worker.encounterPropaganda(new Propaganda(1, 0, 0, 0, -1)));
        Host.Step();
        // A positive change shows as a green popup and a negative one as a red popup. The zero
        // change draws nothing.
        Assert.Equal(new[] { "0.6 RGBA(0, 1, 0, 1)", "-0.6 RGBA(1, 0, 0, 1)" }, Host.drawn.Select(d => d.text + " " + new Color(d.color.r, d.color.g, d.color.b)));
        Assert.Equal(0, worker.delta, 5);
    }

    [Fact]
    public void CitizensWalkAndWrapAroundTheScreen() {
        StartAlone();
        playerController walker = Citizen(0, 0, 1);
        Host.Step();
        // One frame at 1/60 s moves a walker 0.01, so it walks 0.6 units a second.
        Assert.Equal(0.01f, walker.transform.position.x, 4);

        // This is the half-width of the view: orthographicSize 5 * 800 / 600.
        float right = 20 / 3f;
        (int direction, Vector3 from, Vector3 to)[] edges = {
            (0, new Vector3(0, 4.999f, 0), new Vector3(0, -5, 0)), (1, new Vector3(right - 0.001f, 0, 0), new Vector3(-right, 0, 0)),
            (2, new Vector3(0, -4.999f, 0), new Vector3(0, 5, 0)), (3, new Vector3(0.001f - right, 0, 0), new Vector3(right, 0, 0)) };
        foreach( var edge in edges ) {
            walker.transform.position = edge.from;
            walker.GetComponent<Animator>().SetInteger("Direction", edge.direction);
            Host.Step();
            Assert.Equal(edge.to.ToString(), walker.transform.position.ToString());
        }
    }

    [Fact]
    public void MeetingCitizensShiftByTheLargestGapOnceWithOnePopup() {
        StartAlone();
        playerController near = Citizen(1, 0, 1), far = Citizen(1.3f, 0, 3);
        near.propaganda = new Propaganda(0.5f, 0.5f, 0.5f, 0.5f, 0.8f);
        far.propaganda = new Propaganda(0.5f, 0.5f, 0.5f, 0.5f, 0.2f);
        far.delta = -0.1f;
        Host.Step();
        // Only fear differs, by 0.6. The near citizen moves from 0 to 0.06 and the far one from
        // -0.1 to -0.22, and both turn around.
        Assert.Equal(0.06f, near.delta, 4);
        Assert.Equal(-0.22f, far.delta, 4);
        Assert.Equal(new[] { 3, 1 }, new[] { near, far }.Select(c => c.GetComponent<Animator>().GetInteger("Direction")));
        Assert.Single(Host.drawn);

        Host.Step();
        // The pair is still in contact on the second frame, and Host sends the enter message only
        // once, so nothing changes.
        Assert.Equal(0.06f, near.delta, 4);
    }

    [Fact]
    public void PointingAtACitizenDrawsItsScoreBars() {
        StartAlone();
        Citizen(0, 0, 0);
        Host.Point(400, 300);
        Assert.Equal("Box", Host.drawn[0].kind);
        // A Box comes first, then six labels whose colours and widths are checked in order.
        Assert.Equal(new[] { "RGBA(1, 1, 1, 1) 32", "RGBA(1, 0, 0, 1) 18", "RGBA(0, 0, 1, 1) 12", "RGBA(0, 1, 0, 1) 15", "RGBA(0, 1, 1, 1) 9", "RGBA(0, 0, 0, 1) 18" },
            Host.drawn.Skip(1).Select(d => d.color + " " + Math.Round(d.rect.width, 3)));
        Host.Point(10, 10);
        // Away from the citizen, nothing is drawn.
        Assert.Empty(Host.drawn);
    }

    [Fact]
    public void APopupGrowsFadesDriftsAndRemovesItself() {
        StartAlone();
        playerController worker = Citizen(0, 0, 0);
        worker.encounterPropaganda(new Propaganda(1, 0, 0, 0, 0));
        Host.Wait(0.35f);
        Drawn popup = Host.drawn.Single();
        // After 0.35 s the popup has font size 15 and alpha 0.5 and is drawn at (392.5, 282.5).
        Assert.Equal("15 0.5 392.5 282.5", popup.fontSize + " " + Math.Round(popup.color.a, 3) + " " + popup.rect.x + " " + popup.rect.y);
        Host.Wait(0.36f);
        Assert.Empty(Host.drawn);
        // The popup's DeltaGuiFb component is removed while the citizen stays in the scene.
        Assert.Null(worker.GetComponent<DeltaGuiFb>());
        Assert.NotNull(GameObject.Find("walking_man(Clone)"));
    }
}
