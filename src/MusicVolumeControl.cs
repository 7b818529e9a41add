/*
 * Copies the music volume setting onto the source each frame; ignoreListenerVolume stops
 * AudioListener.volume from scaling it as well.
 */
using UnityEngine;

public class MusicVolumeControl : MonoBehaviour {

    public AudioSource MusicSource;

	void Start () {

    }
	
	void Update () {

        if (MusicSource)
        {
            MusicSource.ignoreListenerVolume = true;
            MusicSource.volume = ZS.gameData.MusticVolume;
        }
	}
}
