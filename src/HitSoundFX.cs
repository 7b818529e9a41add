/*
 * Plays one random clip from Sounds on each collision through this object's AudioSource, which
 * Start sets to priority 255.
 */
using UnityEngine;
[RequireComponent(typeof(AudioSource))]
public class HitSoundFX : MonoBehaviour {

	public AudioClip[] Sounds;
	public AudioSource audiosource;
	// Use this for initialization
	void Start () {
		audiosource = GetComponent<AudioSource>();
		if(audiosource){
			audiosource.priority = 255;
		}
	}
	void OnCollisionEnter(Collision collision) {
		if(audiosource && Sounds.Length > 0){
			audiosource.PlayOneShot(Sounds[UnityEngine.Random.Range(0,Sounds.Length)]);
		}
	}
}
