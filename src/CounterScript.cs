/*
 * Shows a shared running count in this object's Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class CounterScript : MonoBehaviour {

	private static Text currentText;
	private static int count = 0;

	// Use this for initialization
	void Start () {
		currentText = GetComponent<Text>();
		currentText.text = count.ToString();
	}

	/// <summary>
	/// Call only after Start has run, because currentText is assigned there.
	/// </summary>
	public static void AddToCount()
	{
		count++;
		currentText.text = count.ToString();
	}
}
