/*
 * Rotates the object about z by 0.5 degrees each frame, keeping its own angle inside 0–360 and
 * leaving the x and y rotation unchanged.
 */
using UnityEngine;

public class SpinnerScript : MonoBehaviour
{
    private float currentRot;
    private float rotateSpeed = 0.5f;

	// Use this for initialization
	void Start ()
    {
        // Starts from the current z angle, so the spin continues from the rotation set in the
        // scene.
        currentRot = transform.rotation.eulerAngles.z;

    }
	
	// Update is called once per frame
	void Update ()
    {
        currentRot = currentRot + rotateSpeed;

        if (currentRot > 360f)
        {
            currentRot = currentRot - 360;
        }
        else if (currentRot < 0)
        {
            currentRot = currentRot + 360;
        }

        transform.rotation = Quaternion.Euler(new Vector3(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, currentRot));
	}
}
