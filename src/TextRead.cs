using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// After a random number of fixed steps plays a sound, then 2 s later shows a random word and
/// pushes older words down four history lines.
/// </summary>
public class TextRead : MonoBehaviour
{

    public SoundPlayer OurSoundPlayer;

    public TextAsset textFile;

    public Text MainText, Text1, Text2, Text3, Text4;

    private string[] words;
    private int random;

    private int wordsDisplayed = 0;

    private int delaySteps = 5000;

    // Use this for initialization
    void Start()
    {
        //STOP DIMMING SCREEN
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        //SPLIT TEXT FILE INTO ARRAY
        if (textFile != null)
        {
            // Splits on '\n' only, so lines ending in "\r\n" keep a trailing '\r'.
            words = (textFile.text.Split('\n'));
        }

        //GET A RANDOM INTEGER
        random = UnityEngine.Random.Range(0, words.Length - 1);

        //SET BACKGROUND SPAWN RATE
        delaySteps = UnityEngine.Random.Range(45, 5000);

        //SET UP OUR UI TEXT OBJECTS TO ACCEPT WORDS
        MainText.text = "...waiting for words...";
        Text1.text = "previous words";
        Text2.text = "previous words";
        Text3.text = "previous words";
        Text4.text = "previous words";
    }

    void FixedUpdate()
    {
        //CHECK IF ITS time TO SPAWN WORD
        if (delaySteps == 0)
        {
            // The sound plays first and the word follows 2 s later.
            OurSoundPlayer.PlaySound();

            //CALL DELAYED FUNCTION TO DISPLAY WORDS
            Invoke("DelayedShowText", 2f);

            //RESET TIMER
            delaySteps = UnityEngine.Random.Range(45, 7500);
        }
        else
        {
            //IF ITS NOT time, CONTINUE CHANGING OUR RANDOM NUMBER
            random = UnityEngine.Random.Range(0, words.Length - 1);

            delaySteps -= 1;
        }
    }

    void DelayedShowText()
    {
        //SHOW TEXT BY SHUFFLING UP OLD WORDS AND ADDING THE NEW WORD TO BOTTOM
        random = UnityEngine.Random.Range(0, words.Length - 1);

        // From the fifth word on, every call shifts all four history lines.
        wordsDisplayed++;
        if(wordsDisplayed == 1)
        {
            MainText.text = words[random];
        }
        else if(wordsDisplayed == 2)
        {
            Text1.text = MainText.text;
            MainText.text = words[random];
        }
        else if(wordsDisplayed == 3)
        {
            Text2.text = Text1.text;
            Text1.text = MainText.text;
            MainText.text = words[random];
        }
        else if(wordsDisplayed == 4)
        {
            Text3.text = Text2.text;
            Text2.text = Text1.text;
            Text1.text = MainText.text;
            MainText.text = words[random];
        }
        else if(wordsDisplayed >= 5)
        {
            Text4.text = Text3.text;
            Text3.text = Text2.text;
            Text2.text = Text1.text;
            Text1.text = MainText.text;
            MainText.text = words[random];
        }
    }
}
