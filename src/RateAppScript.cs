using UnityEngine;

/// <summary>
/// Shows the rating prompt once, after 300 s; the PlayerPrefs flag stops it in later sessions.
/// </summary>
public class RateAppScript : MonoBehaviour {

	public static RateAppScript rAS;
	public Canvas RateCanvas;

	private float timer;
	private bool isShowing;

    public bool IsPlayStore = true;

	//AFTER 5 MINUTES SHOW PROMPT
	private float showTime = 300f; // 5 MINS
	private bool isEnabled = true;

	void Awake()
	{
		rAS = this;
		//if player has seen this prompt before dont show it
		if (PlayerPrefs.GetInt("hasSeenRateCanvas") == 1) 
		{
			isEnabled = false;

			Debug.Log("Already seen rate canvas!");
		}
	}

	void FixedUpdate()
	{
		//TIMER FOR SHOWING CANVAS
		if (isEnabled) 
		{
			if (timer > showTime) 
			{
				//SHOW CANVAS
				if(!isShowing)
				{
					ShowRateCanvas();
				}
			}
			else
			{
				// Time.deltaTime inside FixedUpdate returns the fixed step, so this counts fixed
				// time.
				timer += Time.deltaTime;
			}
		}
	}

	public void ShowRateCanvas()
	{
		// The flag is written when the prompt appears, not when it is answered.
		isShowing = true;

		Debug.Log ("Showing rate canvas!");

		//set hasSeen int to 1
		PlayerPrefs.SetInt("hasSeenRateCanvas", 1);

		//show canvas
		RateCanvas.gameObject.SetActive (true);
	}

	public void HideRateCanvas()
	{
		Debug.Log ("HidingRateCanvas!");

		RateCanvas.gameObject.SetActive (false);

		isEnabled = false;
	}

	public void GoToPlayStore()
	{
        // Chooses which store link opens; the prompt is hidden afterwards either way.
        if(IsPlayStore)
        {
            Application.OpenURL("market://details?id=com.AllabexStudios.RealGhostTools");

        }
        else
        {
            Application.OpenURL("amzn://apps/android?p=com.AllabexStudios.RealGhostTools");
        }

		HideRateCanvas ();
	}
}
