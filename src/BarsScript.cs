using UnityEngine;
using UnityEngine.UI;

public class BarsScript : MonoBehaviour {

	/// <summary>
	/// All nine bars and four labels must be assigned, or Start and FixedUpdate throw.
	/// </summary>
	public Image Bar1, Bar2, Bar3, Bar4, Bar5, Bar6, Bar7, Bar8, Bar9;
	public Text RandText1, RandText2, RandText3, RandText4;
	private float random1 = 0, random2 = 0, random3 = 0, random4 = 0, random5 = 0, random6 = 0, random7 = 0, random8 = 0, random9 = 0;
	private RectTransform rect1, rect2, rect3, rect4, rect5, rect6, rect7, rect8, rect9;
	/// <summary>
	/// Counts down to 0 and is then reset, so the bars change every 41 fixed steps (0.82 s at a
	/// 0.02 s timestep).
	/// </summary>
	private int delaySteps = 40;
	private float initialTopPos;
	
	// Use this for initialization
	void Start () {
		// Only rect1's starting top offset is kept, so all nine bars share its range.
		rect1 = Bar1.GetComponent< RectTransform>();
		rect2 = Bar2.GetComponent< RectTransform>();
		rect3 = Bar3.GetComponent< RectTransform>();
		rect4 = Bar4.GetComponent< RectTransform>();
		rect5 = Bar5.GetComponent< RectTransform>();
		rect6 = Bar6.GetComponent< RectTransform>();
		rect7 = Bar7.GetComponent< RectTransform>();
		rect8 = Bar8.GetComponent< RectTransform>();
		rect9 = Bar9.GetComponent< RectTransform>();

		//Initial top position is the base for the randomizer range
		initialTopPos = -rect1.offsetMax.y;
	}

	void Update () {

		//Escape key pressed closes app
		if (Input.GetKey(KeyCode.Escape))
			{
				Application.Quit ();
			}
	}

	void FixedUpdate () {

		//Count delaySteps, so assigning random values isnt too fast
		if (delaySteps == 0)
		{
			//Sets a random value for each bar (min - max)
			var rangeLimit = initialTopPos - (Screen.height/45);

			// Screen.height/45 is integer division: 1920 gives 42, so each top edge lands 0 to 42
			// px above its starting place.
			random1 = Random.Range (initialTopPos, rangeLimit);
			random2 = Random.Range (initialTopPos, rangeLimit);
			random3 = Random.Range (initialTopPos, rangeLimit);
			random4 = Random.Range (initialTopPos, rangeLimit);
			random5 = Random.Range (initialTopPos, rangeLimit);
			random6 = Random.Range (initialTopPos, rangeLimit);
			random7 = Random.Range (initialTopPos, rangeLimit);
			random8 = Random.Range (initialTopPos, rangeLimit);
			random9 = Random.Range (initialTopPos, rangeLimit);

			//Assigns random (Y) offsetMax (which determines the ammount of pixels that are cropped from the top of the image) to each bar separately
			rect1.offsetMax = new Vector2(rect1.offsetMax.x,-random1);
			rect2.offsetMax = new Vector2(rect2.offsetMax.x,-random2);
			rect3.offsetMax = new Vector2(rect3.offsetMax.x,-random3);
			rect4.offsetMax = new Vector2(rect4.offsetMax.x,-random4);
			rect5.offsetMax = new Vector2(rect5.offsetMax.x,-random5);
			rect6.offsetMax = new Vector2(rect6.offsetMax.x,-random6);
			rect7.offsetMax = new Vector2(rect7.offsetMax.x,-random7);
			rect8.offsetMax = new Vector2(rect8.offsetMax.x,-random8);
			rect9.offsetMax = new Vector2(rect9.offsetMax.x,-random9);

			// Example: a random value of -20 shows 40, 10, -20 and -30 on the four labels.
			RandText1.text = "0x85: " + (-random1*2);
			RandText2.text = "0x72: " + (-random2/2);
			RandText3.text = "0xE6: " + (random3);
			RandText4.text = "0x59: " + (-random4-50);
			
			delaySteps = 40;
		}
		else
		{
			delaySteps--;
		}
	}
}
