// Does Unity's part for the scripts in src/: builds in code the scene that they expect, one object
// each, and prints the screen as text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the scene after the constructor has built it, and keeps the handles that Screen prints and
/// that the tests read or drive.
/// </summary>
public class GhostScene
{
    public readonly List<Text> Texts = new List<Text>();
    public readonly Image[] Bars = new Image[9];
    public readonly Image Compass, Radar;
    public readonly SpinnerScript Spinner;
    public readonly OrbManagerScript OrbManager;
    public readonly RateAppScript Rate;
    public readonly GameObject RateCanvas;

    public GhostScene(string wordsFile)
    {
        // Reset clears the engine's static objects, Invokes and destroys and sets game time to 0.
        // A second GhostScene, as one test builds, therefore replaces the first one's objects
        // instead of adding to them. PlayerPrefs are not cleared, so a later scene still sees
        // saved prefs.
        Engine.Reset();

        Radar = new GameObject("RadarBackground").AddComponent<Image>();
        // A prefab is not live: it gets no Awake and is not in the player loop. Only the copies
        // that Instantiate makes join the scene, so its Image starts disabled.
        var orb = GameObject.Prefab("Orb");
        orb.AddComponent<Image>().enabled = false;
        orb.AddComponent<OrbScript>();
        OrbManager = new GameObject("OrbManager").AddComponent<OrbManagerScript>();
        OrbManager.OrbPrefab = orb;
        // The tests find each spawned orb within 6 units of one of these points scaled by 2.04.
        OrbManager.SpawnPoints = new[] { new Vector2(0, 150), new Vector2(120, -60), new Vector2(-90, -110), new Vector2(-140, 40) };

        var bars = new GameObject("Bars").AddComponent<BarsScript>();
        for (int i = 0; i < 9; i++)
        {
            Bars[i] = new GameObject("Bar" + (i + 1)).AddComponent<Image>();
            // Every bar top starts at -100. The tests expect the tops to stay there until the
            // first jump.
            Bars[i].rectTransform.offsetMax = new Vector2(0, -100);
        }
        (bars.Bar1, bars.Bar2, bars.Bar3, bars.Bar4, bars.Bar5, bars.Bar6, bars.Bar7, bars.Bar8, bars.Bar9) =
            (Bars[0], Bars[1], Bars[2], Bars[3], Bars[4], Bars[5], Bars[6], Bars[7], Bars[8]);
        (bars.RandText1, bars.RandText2, bars.RandText3, bars.RandText4) = (NewText("RandText1"), NewText("RandText2"), NewText("RandText3"), NewText("RandText4"));

        Compass = new GameObject("Compass").AddComponent<Image>();
        // CompassSpin turns this Image, and Screen and the tests read its angle back through
        // Degrees.
        new GameObject("CompassSpin").AddComponent<CompassSpin>().ImageToRotate = Compass;

        var sound = GameObject.Prefab("Sound");
        sound.AddComponent<AudioSource>();
        var player = new GameObject("SoundPlayer").AddComponent<SoundPlayer>();
        // AudioClip.Create gives each clip a length of samples over frequency: 22050, 44100 and
        // 66150 samples at 44100 Hz make 0.5, 1 and 1.5 s. Copies of the sound prefab are what
        // play, and a test finds one as Sound(Clone).
        player.SoundPrefab = sound;
        // Blank placeholder clips: names and lengths only, no sound.
        player.Sounds = new[] { AudioClip.Create("knock", 22050, 1, 44100, false), AudioClip.Create("static", 44100, 1, 44100, false), AudioClip.Create("hum", 66150, 1, 44100, false) };
        var words = new GameObject("TextRead").AddComponent<TextRead>();
        words.OurSoundPlayer = player;
        // The whole words file is read here, at construction, so a missing file throws before any
        // frame runs.
        words.textFile = new TextAsset(File.ReadAllText(wordsFile));
        (words.MainText, words.Text1, words.Text2, words.Text3, words.Text4) = (NewText("MainText"), NewText("Text1"), NewText("Text2"), NewText("Text3"), NewText("Text4"));

        // The counter's Text goes into Texts like the others, so Screen prints it and the tests
        // parse it as an integer.
        NewText("Counter").gameObject.AddComponent<CounterScript>();
        Spinner = new GameObject("Spinner").AddComponent<SpinnerScript>();

        RateCanvas = new GameObject("RateCanvas");
        RateCanvas.AddComponent<Canvas>();
        // The canvas starts inactive. SetActive(true) later wakes its components, and the tests
        // read activeSelf to tell whether the prompt shows.
        RateCanvas.SetActive(false);
        Rate = new GameObject("RateApp").AddComponent<RateAppScript>();
        Rate.RateCanvas = RateCanvas.GetComponent<Canvas>();

        // Nothing keeps a reference to the ads object. It acts only through the player loop and
        // what it prints.
        new GameObject("Ads").AddComponent<GoogleAdsHandler>();
    }

    /// <summary>
    /// Texts keeps the creation order, which is the order Screen prints them in. The tests look
    /// texts up by object name.
    /// </summary>
    Text NewText(string name)
    {
        var text = new GameObject(name).AddComponent<Text>();
        Texts.Add(text);
        return text;
    }

    /// <summary>
    /// The angle, 0 to 360 degrees, that a rotation about z turns.
    /// </summary>
    public static double Degrees(Quaternion q) => (Math.Atan2(q.z, q.w) * 360 / Math.PI + 360) % 360;

    public string Screen()
    {
        var screen = new StringBuilder();
        foreach (var text in Texts)
            screen.AppendLine($"{text.gameObject.name}: {text.text}");
        // One value per bar, Bar1 to Bar9: the y of offsetMax with one decimal.
        screen.AppendLine("bar tops: " + string.Join(" ", Bars.Select(b => b.rectTransform.offsetMax.y.ToString("0.0"))));
        screen.AppendLine($"compass: {Degrees(Compass.rectTransform.localRotation):0.0} deg, spinner: {Degrees(Spinner.transform.rotation):0.0} deg");
        foreach (var orb in OrbManager.Orbs)
            screen.AppendLine($"orb at {orb.RectPos.anchoredPosition}, colour {orb.GetComponent<Image>().color}");
        screen.AppendLine("rate canvas " + (RateCanvas.activeSelf ? "shows" : "hidden"));
        return screen.ToString();
    }
}
