/*
 * Drives one spawned orb in a jittery random walk on the radar and removes it once it drifts too
 * far from the radar's position. Start finds the manager and the radar by object name and places
 * the orb at SpawnPos, which the spawner sets right after Instantiate and so before Start runs.
 * Update first checks the distance, then steps the orb once per countdown while OrbActive is set.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class OrbScript : MonoBehaviour
{

    public bool OrbActive;

    public Vector3 SpawnPos;
    public RectTransform RectPos;

    private float randomX;
    private float randomY;

    private int updateCount;
    private int updateFrequency = 50;

    private Image graphic, compassLocation;
    private Color color;

    private OrbManagerScript orbMan;

    private float multiplier = 2.04f;


    // Use this for initialization
    void Start ()
    {
        //GET THE ORB MANAGER
        orbMan = GameObject.Find("OrbManager").GetComponent<OrbManagerScript>();

        //GET THE COMPASS LOCATION
        compassLocation = GameObject.Find("RadarBackground").GetComponent<Image>();

        //GET REFERENCE TO RECT TRANSFORM
        RectPos = GetComponent<RectTransform>();

        //MANUALLY SET THE POSITION OF THE TRANSFORM BEFORE ITS ACTIVATED
        RectPos.anchoredPosition = SpawnPos;

        //GET GRAPHIC
        graphic = GetComponent<Image>();

        //SET REANDOM COLOR
        color = new Color(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), 1);
        graphic.color = color;

        // The integer Range excludes its maximum, so the step period varies from 30 to 69 frames
        // per orb.
        updateFrequency = updateFrequency + UnityEngine.Random.Range(-20, 20);

    }

    void Update()
    {
        // The limit is 225 × 2.04 = 459 anchored units. Requiring OrbActive and an enabled graphic
        // makes the removal happen only once.
        if(Vector2.Distance(RectPos.anchoredPosition, compassLocation.rectTransform.anchoredPosition) >= 225*multiplier && OrbActive && graphic.enabled)
        {
            graphic.enabled = false;

            OrbActive = false;

            orbMan.RemoveFromList(this);

            // Destroy takes effect at the end of the frame, but OrbActive is already false, so the
            // movement below is skipped.
            Destroy(gameObject);
        }

        // Gives 2, 3 or 4.
        int moveAmount = UnityEngine.Random.Range(2, 5);

        //BASIC MOVEMENT SCRIPT
        if(updateCount == 0 && OrbActive)
        {
            // Ints pick the integer overload, so with moveAmount 3 each offset is a whole number
            // from -3 to 2.
            randomX = UnityEngine.Random.Range(-moveAmount, moveAmount);
            randomY = UnityEngine.Random.Range(-moveAmount, moveAmount);

            RectPos.anchoredPosition = new Vector2(RectPos.anchoredPosition.x + randomX, RectPos.anchoredPosition.y + randomY);

            // The counter then falls from updateFrequency to 0, so with 50 a step happens every 51
            // frames.
            updateCount = updateFrequency;
        }
        else if(OrbActive)
        {
            updateCount -= 1;
        }

    }

    public void DebugInfo(Vector2 spawnPoint)
    {
        Debug.Log("Orb spawned at " + spawnPoint);
    }
}
