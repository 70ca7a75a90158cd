using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;


/// <summary>
/// Spawns orbs on the radar after a random count of FixedUpdate steps, and once more whenever
/// ForceSpawn is set.
/// </summary>
public class OrbManagerScript : MonoBehaviour
{

    public GameObject OrbPrefab;
    public List<OrbScript> Orbs;
    public Vector2[] SpawnPoints;

    public bool ForceSpawn;
    private int spawnTimer;
    private const int baseSpawnInterval = 2000;
    private int randomSpawnInterval = baseSpawnInterval;

    private GameObject orbParent;

    /// <summary>
    /// Scales SpawnPoints coordinates; OrbScript uses the same 2.04, so keep the two in step.
    /// </summary>
    private float multiplier = 2.04f;

	// Use this for initialization
	void Awake ()
    {
        orbParent = GameObject.Find("RadarBackground");
        Orbs = new List<OrbScript>();
    }

    void Start()
    {
        // Range(-1950, 0) gives -1950 to -1, so the interval is 50 to 1999 steps, about 1 to 40 s
        // at 50 steps per second.
        randomSpawnInterval = baseSpawnInterval + UnityEngine.Random.Range(-1950, 0);
    }

    void FixedUpdate()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            Application.Quit();
        }

        spawnTimer++;
        // Exact match works because the timer restarts at 0 at every spawn and the interval is at least 50.
        if(spawnTimer == randomSpawnInterval)
        {
            //do the spawning
            SpawnOrb();

            spawnTimer = 0;
        }
        
        if(ForceSpawn)
        {
            SpawnOrb();
            spawnTimer = 0;
            ForceSpawn = false;
        }
    }

    public void RemoveFromList(OrbScript orb)
    {
        Orbs.Remove(orb);
    }

    void SpawnOrb()
    {

        //GET A RANDOM POINT
        int spawnPointChoice = UnityEngine.Random.Range(0, SpawnPoints.Length);


        //SPAWN ORB AT RANDOM POINT
        GameObject newOrb = Instantiate(OrbPrefab, new Vector3(SpawnPoints[spawnPointChoice].x*multiplier, SpawnPoints[spawnPointChoice].y*multiplier, 0), Quaternion.identity);

        //MAKE GRAPHIC A CHILD OF RADAR BACKGROUND
        newOrb.transform.SetParent(orbParent.transform);
        //RESET SCALE
        newOrb.transform.localScale = Vector3.one;

        OrbScript orbScript = newOrb.GetComponent<OrbScript>();
        Orbs.Add(orbScript);

        // Set before the orb's Start runs, so Start can place it at this anchored position.
        orbScript.SpawnPos = new Vector3(SpawnPoints[spawnPointChoice].x*multiplier, SpawnPoints[spawnPointChoice].y*multiplier);

        //DEBUG STUFF
        orbScript.DebugInfo(SpawnPoints[spawnPointChoice]);

        //SHOW ORB GRAPHIC
        orbScript.OrbActive = true; //make orb show itself

        //FORCE SHOW GRAPHIC
        orbScript.GetComponent<Image>().enabled = true;

        CounterScript.AddToCount();

        // Calling Start again draws a fresh random interval for the next spawn.
        Start();
    }

}
