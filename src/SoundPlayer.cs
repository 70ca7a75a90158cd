/*
 * Plays one randomly chosen clip from Sounds on a new instance of SoundPrefab, then destroys that
 * instance one second after the clip's length.
 */
using UnityEngine;

public class SoundPlayer : MonoBehaviour {

    public GameObject SoundPrefab;

    public AudioClip[] Sounds;

    private int random;
    private GameObject newSound;

    public void PlaySound()
    {
        //GET RANDOM SOUND
        random = UnityEngine.Random.Range(0, Sounds.Length);

        //INSTANTIATE NEW SOUND
        newSound = Instantiate(SoundPrefab, Vector3.zero, Quaternion.identity);

        //CHANGE SOUND
        newSound.GetComponent<AudioSource>().clip = Sounds[random];
        // Every clip plays at this same fixed volume.
        newSound.GetComponent<AudioSource>().volume = 0.005f;

        //PLAY SOUND
        newSound.GetComponent<AudioSource>().Play();

        //DESTROY SOUND AFTER ITS LENGTH
        Destroy(newSound, newSound.GetComponent<AudioSource>().clip.length+1f);

    }

    /// <summary>
    /// Only the most recently created sound is destroyed.
    /// </summary>
    void DestroyGO()
    {
        Destroy(newSound);
    }


}
