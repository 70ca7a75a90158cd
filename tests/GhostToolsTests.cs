/*
 * Plays the example's scene frame by frame and checks what the scripts show, print and save: Text
 * contents, bar tops, angles, orbs, canvas state and counts of printed lines. The constructor
 * points PlayerPrefs at a fresh temporary file, lets ads fill and redirects Console.Out into a
 * StringWriter before it builds the scene, so lines printed while building are caught as well.
 * Time moves only through Engine.Run, in frames of 1/60 s with a fixed step every 0.02 s, so each
 * test traces exact game times. Dispose restores the console and deletes the prefs file.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test plays the example's scene, with prefs of its own and the printed lines caught. The
/// player loop is one static engine, so these tests run one after another, in this one class.
/// </summary>
public class GhostToolsTests : IDisposable
{
    static readonly string wordsFile = Path.Combine(AppContext.BaseDirectory, "words.txt");
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    /// <summary>
    /// GetTempFileName creates an empty file, which reads as no prefs at all, so each test starts
    /// as a first run.
    /// </summary>
    readonly string prefs = Path.GetTempFileName();
    readonly GhostScene scene;

    public GhostToolsTests()
    {
        PlayerPrefs.FilePath = prefs;
        AdNetwork.NoFill = false;
        Console.SetOut(output);
        scene = new GhostScene(wordsFile);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(prefs);
    }

    /// <summary>
    /// Single throws if no Text, or more than one, has that name.
    /// </summary>
    string Text(string name) => scene.Texts.Single(t => t.gameObject.name == name).text;
    /// <summary>
    /// Counts all output caught so far; Regex.Escape makes the line match literally, dots included.
    /// </summary>
    int Count(string line) => Regex.Matches(output.ToString(), Regex.Escape(line)).Count;
    // Two frames: at least one fixed step.
    static void Step() => Engine.Run(2 * Engine.FrameStep);

    [Fact]
    public void BarsJumpEvery41FixedStepsAndTheLabelsReadThem()
    {
        float[] Tops() => scene.Bars.Select(b => b.rectTransform.offsetMax.y).ToArray();
        // 48 frames reach 0.8 s and 40 fixed steps, one short of the first jump at the 41st step,
        // 0.82 s.
        Engine.Run(0.8f);
        Assert.All(Tops(), y => Assert.Equal(-100, y));
        // Three more frames reach 0.85 s and 42 fixed steps, just past the jump.
        Engine.Run(0.05f);
        var tops = Tops();
        // A jump lifts a top by at most 42 above -100.
        Assert.All(tops, y => Assert.InRange(y, -100, -58));
        Assert.Contains(tops, y => y != -100);
        Assert.Equal("0x85: " + tops[0] * 2, Text("RandText1"));
        Assert.Equal("0x72: " + tops[1] / 2, Text("RandText2"));
        Assert.Equal("0xE6: " + -tops[2], Text("RandText3"));
        Assert.Equal("0x59: " + (tops[3] - 50), Text("RandText4"));
        // This reaches 1.6 s and 80 fixed steps, before the next jump at the 82nd. The following
        // 0.05 s reaches 1.65 s and passes it.
        Engine.Run(0.75f);
        Assert.Equal(tops, Tops());
        Engine.Run(0.05f);
        Assert.NotEqual(tops, Tops());
    }

    [Fact]
    public void CompassEasesToTheTrueHeadingAndToTheMagneticOneWhereTrueReadsZero()
    {
        double Angle() => GhostScene.Degrees(scene.Compass.rectTransform.localRotation);
        // The arguments are magnetic 40 and true 120. True reads non-zero, so the needle heads for
        // 120.
        Compass.SetDeviceHeading(40, 120);
        Engine.Run(0.5f);
        // After half a second the needle is on its way, neither at 0 nor yet at 120.
        Assert.InRange(Angle(), 1, 119);
        Engine.Run(5);
        Assert.InRange(Angle(), 119.5, 120.5);
        // True reads 0 here, so the magnetic 90 is the target.
        Compass.SetDeviceHeading(90, 0);
        Engine.Run(5);
        Assert.InRange(Angle(), 89.5, 90.5);
        // Across north the needle takes the short way, never the long way round by south.
        Compass.SetDeviceHeading(5, 0);
        Engine.Run(5);
        // From 5 to 355 is 10 degrees west across north.
        Compass.SetDeviceHeading(355, 0);
        // Checks 20 times, every 0.1 s, for 2 s; the loop's increment runs the engine after each
        // check.
        for (int i = 0; i < 20; i++, Engine.Run(0.1f))
            Assert.True(Angle() < 10 || Angle() > 350);
        Assert.InRange(Angle(), 354.5, 355.5);
    }

    [Fact]
    public void ForcedAndTimedOrbsSpawnOnTheRadarAndLeaveItFarFromTheCentre()
    {
        scene.OrbManager.ForceSpawn = true;
        Step();
        var orb = Assert.Single(scene.OrbManager.Orbs);
        Assert.Same(scene.Radar.transform, orb.transform.parent);
        Assert.True(orb.GetComponent<Image>().enabled);
        Assert.Equal(1, orb.GetComponent<Image>().color.a);
        // Single also asserts that exactly one spawn point matches the orb's position.
        var point = scene.OrbManager.SpawnPoints.Single(p => Vector2.Distance(orb.RectPos.anchoredPosition, new Vector2(p.x * 2.04f, p.y * 2.04f)) < 6);
        Assert.Contains("Orb spawned at " + point, output.ToString());
        // A point this far from the centre should make the orb leave within two frames. Find sees
        // no copy because destroyed objects are taken out at the end of the frame.
        orb.RectPos.anchoredPosition = new Vector2(0, -460);
        Step();
        Assert.Empty(scene.OrbManager.Orbs);
        Assert.Null(GameObject.Find("Orb(Clone)"));
        // 40 s without forcing is enough for a timed spawn.
        Engine.Run(40);
        Assert.NotEmpty(scene.OrbManager.Orbs);
    }

    [Fact]
    public void TimedSpawnsGoOnAfterSpawnsForcedLateInAnInterval()
    {
        // Twenty forced spawns, each followed by 20 s of play, 400 s in all.
        for (int i = 0; i < 20; i++)
        {
            scene.OrbManager.ForceSpawn = true;
            Engine.Run(20);
        }
        var spawned = Count("Orb spawned at");
        Engine.Run(40);
        Assert.True(Count("Orb spawned at") > spawned);
    }

    [Fact]
    public void CounterShowsTheOrbsSpawned()
    {
        Step();
        // Read after one step, so the counter already shows the count carried in from earlier
        // tests.
        var before = int.Parse(Text("Counter"));
        scene.OrbManager.ForceSpawn = true;
        Step();
        scene.OrbManager.ForceSpawn = true;
        Step();
        // The count is static, kept across scenes: other tests' orbs come before these.
        Assert.Equal((before + 2).ToString(), Text("Counter"));
    }

    [Fact]
    public void WordBoxPlaysAClipThenShowsAWordAndMovesOlderWordsDown()
    {
        var words = File.ReadAllLines(wordsFile);
        // Up to 6100 steps of two frames, about 203 s, until a clip plays.
        for (int frame = 0; Count("AudioSource plays") == 0; frame++)
        {
            Assert.True(frame < 6100);
            Step();
        }
        var sound = GameObject.Find("Sound(Clone)").GetComponent<AudioSource>();
        Assert.Equal(0.005f, sound.volume);
        // At 1.9 s after the clip starts, the placeholder still shows; by 2.1 s a line from the
        // words file does.
        Engine.Run(1.9f);
        Assert.Equal("...waiting for words...", Text("MainText"));
        Engine.Run(0.2f);
        Assert.Contains(Text("MainText"), words);
        // This brings the total to the clip's length plus 1.1 s after it began. If only one clip
        // has played by then, its copy is gone.
        Engine.Run(sound.clip.length + 1 - 2);
        if (Count("AudioSource plays") == 1)
            Assert.Null(GameObject.Find("Sound(Clone)"));
        // 700 s more is enough for all five boxes to hold words from the file.
        Engine.Run(700);
        Assert.All(new[] { "MainText", "Text1", "Text2", "Text3", "Text4" }, name => Assert.Contains(Text(name), words));
    }

    [Fact]
    public void SpinnerTurnsHalfADegreeAFrameKeptWithinOneTurn()
    {
        // 60 frames at half a degree each make 30 degrees.
        Engine.Run(1);
        Assert.InRange(GhostScene.Degrees(scene.Spinner.transform.rotation), 29.9, 30.1);
        // 13 s in all is 780 frames, 390 degrees.
        Engine.Run(12);
        // 390 degrees kept as 30: the same turn, but a quaternion of 390 would have w < 0.
        Assert.InRange(GhostScene.Degrees(scene.Spinner.transform.rotation), 29.9, 30.1);
        Assert.True(scene.Spinner.transform.rotation.w > 0);
    }

    [Fact]
    public void RatePromptShowsOnceAfter300SecondsAndStaysHiddenOnceSeen()
    {
        // At 299 s the prompt is hidden; by 301 s it shows.
        Engine.Run(299);
        Assert.False(scene.RateCanvas.activeSelf);
        Engine.Run(2);
        Assert.True(scene.RateCanvas.activeSelf);
        RateAppScript.rAS.HideRateCanvas();
        Engine.Run(10);
        Assert.False(scene.RateCanvas.activeSelf);
        // The new scene uses the same prefs file, which Reset leaves alone, so the seen mark
        // carries over.
        var laterRun = new GhostScene(wordsFile);
        Engine.Run(310);
        Assert.False(laterRun.RateCanvas.activeSelf);
    }

    [Fact]
    public void RateOpensThePlayStoreOrTheAmazonLinkAndHidesThePrompt()
    {
        scene.Rate.ShowRateCanvas();
        scene.Rate.GoToPlayStore();
        Assert.False(scene.RateCanvas.activeSelf);
        Assert.Contains("OpenURL market://details?id=", output.ToString());
        // With IsPlayStore false, the Amazon link opens instead.
        scene.Rate.IsPlayStore = false;
        scene.Rate.GoToPlayStore();
        Assert.Contains("OpenURL amzn://apps/android?p=", output.ToString());
    }

    [Fact]
    public void AdsShowTheBannerAt15sAndAnInterstitialAt35sThenEvery120To359s()
    {
        // Loads fill at once while NoFill is false, so after two frames each load handler has
        // printed once.
        Step();
        Assert.Equal(1, Count("HandleAdLoaded"));
        Assert.Equal(1, Count("HandleInterstitialLoaded"));
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        // At about 14.83 s no banner has shown; at 15.13 s one has.
        Engine.Run(14.8f);
        Assert.Equal(0, Count("Banner ad shows"));
        Engine.Run(0.3f);
        Assert.Equal(1, Count("Banner ad shows"));
        // At 34.93 s no interstitial has shown; at 35.23 s one has.
        Engine.Run(19.8f);
        Assert.Equal(0, Count("Interstitial ad shows"));
        Engine.Run(0.3f);
        Assert.Equal(1, Count("Interstitial ad shows"));
        // By 50.23 s a second interstitial has loaded.
        Engine.Run(15);
        Assert.Equal(2, Count("HandleInterstitialLoaded"));
        // At 154.83 s there has been one attempt; by 394.33 s there have been two or three, and
        // each attempt has shown.
        Engine.Run(104.6f);
        Assert.Equal(1, Count("attempting to show interstitial"));
        Engine.Run(239.5f);
        Assert.InRange(Count("attempting to show interstitial"), 2, 3);
        Assert.Equal(Count("attempting to show interstitial"), Count("Interstitial ad shows"));
    }

    [Fact]
    public void AFailedInterstitialLoadIsShownOnceAfter60sAndStartsNoChainOfTries()
    {
        // 20 s with no fill, so the first interstitial load fails.
        AdNetwork.NoFill = true;
        Engine.Run(20);
        AdNetwork.NoFill = false;
        // At 59.9 s one interstitial has shown; by 60.2 s a second has, from the single attempt.
        Engine.Run(39.9f);
        Assert.Equal(1, Count("Interstitial ad shows"));
        Engine.Run(0.3f);
        Assert.Equal(2, Count("Interstitial ad shows"));
        Assert.Equal(1, Count("attempting to show interstitial"));

        AdNetwork.NoFill = true;
        int tries = Count("Interstitial is not ready yet."), failures = Count("HandleInterstitialFailedToLoad");
        // An hour of failed loads; only the new tries and failures are counted.
        Engine.Run(3600);
        tries = Count("Interstitial is not ready yet.") - tries;
        failures = Count("HandleInterstitialFailedToLoad") - failures;
        // One chain tries at most every 120 s; each failure adds one try 60 s later.
        Assert.InRange(tries, failures - 2, 3600 / 120 + 1 + failures);
    }

    [Fact]
    public void EscapeQuitsTheApp()
    {
        Engine.Run(1);
        Assert.False(Engine.HasQuit);
        // The key is held for one frame; Run sees it, quits, and stops early once HasQuit is set.
        Input.Hold(KeyCode.Escape);
        Engine.Run(1);
        Assert.True(Engine.HasQuit);
    }
}
