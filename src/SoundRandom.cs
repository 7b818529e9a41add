/*
 * Plays a random clip from Sounds at random intervals.
 */
using UnityEngine;

public class SoundRandom : MonoBehaviour {
    public AudioSource audiosource;
    public AudioClip[] Sounds;

    float timetemp;
    public int randomtime;
    public int maxRandom = 5;
	// Use this for initialization
	void Start () {
        audiosource = GetComponent<AudioSource>();        
    }
	
    void playSound()
    {
        if (audiosource && Sounds.Length>0){
            audiosource.PlayOneShot(Sounds[Random.Range(0, Sounds.Length)]);
            
        }
    }
	// Update is called once per frame
	void Update () {
        // randomtime starts at its serialized value. Later waits come from the integer
        // Random.Range, whose upper bound is exclusive, so with maxRandom 5 the wait is 0 to 4
        // whole seconds.
        if (Time.time > timetemp+ randomtime)
        {

            playSound();
            timetemp = Time.time;           
            randomtime = Random.Range(0, maxRandom);
        }
	}
}
