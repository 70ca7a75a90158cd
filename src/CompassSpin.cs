/*
 * Turns a UI image about its z axis to follow the compass heading. It takes a new target heading
 * every sixteen frames and eases the image toward that target on every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class CompassSpin : MonoBehaviour
{
	private Compass ourCompass;
	private RectTransform rectTrans;
	private float heading, zVelocity, lastValue, newHeading;
	private int step = 15;

	public Text TestText;
	public Image ImageToRotate;
	
	// Use this for initialization
	void Start ()
	{
		Input.compass.enabled = true;
		ourCompass = new Compass();
		ourCompass.enabled = true;
		rectTrans = ImageToRotate.rectTransform;

	}
	
	// Update is called once per frame
	void Update ()
	{
		var compass = 0f;
		
		// A true heading of zero is treated as missing, so the magnetic heading is used instead.
		if (ourCompass.trueHeading == 0)
		{
			compass = ourCompass.magneticHeading;
		}
		else
		{
			compass = ourCompass.trueHeading;
		}

		if (step == 0)
		{
			newHeading = compass;
			lastValue = heading;
			step = 15;
		}
		else
		{
			step--;
		}
	
		//Smooth it out
		if (rectTrans.localRotation.eulerAngles.z > 350 && newHeading < 10)
		{
			heading = newHeading;
		}
		else if (rectTrans.localRotation.eulerAngles.z < 10 && newHeading > 350) 
		{
			heading = newHeading;
		}
		else
		{
			heading = Mathf.SmoothDamp (heading, newHeading, ref zVelocity, 0.5f);
		}
		
		rectTrans.localRotation = Quaternion.Euler(rectTrans.localRotation.eulerAngles.x, rectTrans.localRotation.eulerAngles.y, heading);
		}
}
