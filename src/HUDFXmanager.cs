/*
 * Plays kill sounds on one audio source at a pitch that climbs during a streak, briefly flashes a
 * hit indicator, and passes action text to a GUIActionTextManager found at Start. Update counts
 * down the hit flash, sends text queued by AddActionTextTmp on the next frame, and resets the
 * pitch once PitchDuration seconds pass without a sound.
 */
using UnityEngine;

public class HUDFXmanager : MonoBehaviour
{
	public HUDFX Headshot;
	public HUDFX Multikill;
	public HUDFX Normalkill;
	public GUIActionTextManager ActionText;

	public AudioSource audiosource;
	private float timeTmp;
	private float pitch = 1.0f;

	public GameObject Hited;
	private float hittimeTmp;

	public ParticleSystem ShootFX;
	
	private string tmpText = string.Empty;
	private bool hasTmpText;
	public float PitchDuration = 3.0f;

	// Start is called before the first frame update
	void Start()
	{
		if(!audiosource)
		{
			audiosource = this.GetComponent<AudioSource>();
		}

		ActionText = (GUIActionTextManager)GameObject.FindObjectOfType(typeof(GUIActionTextManager));
	}

	public void HitedFX()
	{
		Hited.gameObject.SetActive(true);
		// Update counts this down in unscaled seconds, so the flash lasts about 0.3 s whatever
		// Time.timeScale is.
		hittimeTmp = 0.3f;
	}

	public void PlaySoundFX(HUDFX hud,bool pitchup)
	{
		if(audiosource && hud.Sounds.Length > 0)
		{
			timeTmp = Time.time;
			audiosource.pitch = pitch;
			audiosource.PlayOneShot(hud.Sounds[UnityEngine.Random.Range(0,hud.Sounds.Length)]);
			if(pitchup)
			{
				// The raised pitch applies to the next sound, so a streak plays at 1.0, 1.1, 1.2
				// and so on, held at 2.0.
				pitch += 0.1f;
				if(pitch > 2.0f)
				{
					pitch = 2.0f;
				}
			}
		}
	}

	public void AddActionText(string text)
	{
		if(ActionText)
		{
			ActionText.AddActionText(text);
		}
	}

	public void AddActionTextTmp(string text)
	{
		tmpText = text;
		hasTmpText = true;
	}

	// Update is called once per frame
	void Update()
	{
		//--- Hited effect ----//
		if(Hited && Hited.activeSelf)
		{
			if(hittimeTmp <= 0.0f)
			{
				Hited.gameObject.SetActive(false);
			}
			else
			{
				hittimeTmp-= Time.unscaledDeltaTime;
			}
		}

		if(hasTmpText)
		{
			if(ActionText)
			{
				ActionText.AddActionText(tmpText);
				tmpText = string.Empty;
			}
			hasTmpText = false;
		}

		if(Time.time > timeTmp + PitchDuration)
		{
			pitch = 1.0f;
		}
	}
}
