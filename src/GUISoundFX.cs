/*
 * Plays UI sounds one-shot through the AudioSource that RequireComponent keeps on this object;
 * Start overwrites Audio with that component.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using static GameMenuKit.GMK;
[RequireComponent(typeof(AudioSource))]
public class GUISoundFX : MonoBehaviour {
	public AudioClip ButtonSound;
	public AudioSource Audio;
	// Use this for initialization
	void Start () {
		Audio = GetComponent<AudioSource>();
	}
	
	public void PlayButtonSound(){
		Audio.PlayOneShot (ButtonSound);
	}

	public void PlaySound(AudioClip sound){
		Audio.PlayOneShot(sound);
	}
}
