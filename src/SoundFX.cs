/*
 * Plays one random SoundHit clip each time the object is enabled, so pooled reuse plays it again.
 * An empty array plays nothing.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundFX : MonoBehaviour {

	public AudioClip[] SoundHit;

	public AudioSource audiosource;

	void Awake () {
	
		audiosource = GetComponent<AudioSource>();
		
	}

	void OnEnable()
	{
		if(SoundHit.Length > 0)
			audiosource.PlayOneShot(SoundHit[UnityEngine.Random.Range(0,SoundHit.Length)]);
	}
	
}
