/*
 * Shows a text popup for a set time and then hides it. Show records the start time and duration
 * and activates the object, and Update deactivates it once Time.time passes start plus duration.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDFX : MonoBehaviour
{
	public Text OptionText;
	private float timeTmp;
	private float timeDuration;
	public bool IsActive;

	public AudioClip[] Sounds;
	public AudioSource audiosource;

	public void Show(string text,float duration)
	{
		OptionText.text = text;
		timeDuration = duration;
		timeTmp = Time.time;
		this.gameObject.SetActive(true);
	}

	public void PlaySoundFX()
	{
		if(audiosource && Sounds.Length > 0)
		{
			audiosource.PlayOneShot(Sounds[UnityEngine.Random.Range(0,Sounds.Length)]);
		}
	}
	// Start is called before the first frame update
	void Start()
	{
		if(audiosource == null)
		{
			audiosource = this.GetComponent<AudioSource>();
		}
		
	}

	// Update is called once per frame
	void Update()
	{
		if(!this.gameObject.activeSelf)
		{
			return;
		}

		// Example: Show called at time 10 with duration 2 hides the object on the first frame
		// after time 12.
		if(Time.time > timeTmp + timeDuration)
		{
			this.gameObject.SetActive(false);
		}
	}
}
