/*
 * Plays a random impact sound and spawns a short-lived particle effect each time this object
 * collides. The sound pitch follows Time.timeScale, so slow motion lowers it.
 */
using UnityEngine;
[RequireComponent(typeof(AudioSource))]
public class ShellDrop : MonoBehaviour
{
    private AudioSource audiosource;
    public GameObject ParticleHit;
    public AudioClip[] Sounds;

    void Start()
    {
        // Without clips, audiosource stays null, which turns off both the pitch and the sound
        // code.
        if (GetComponent<AudioSource>() != null && Sounds != null && Sounds.Length > 0)
        {
            audiosource = GetComponent<AudioSource>();
        }
    }

    void Update()
    {
        if (audiosource != null && Sounds != null && Sounds.Length > 0)
        {
            audiosource.pitch = Time.timeScale;
            if (audiosource.pitch < 0.5f)
            {
                // Pitch never drops below 0.5, so a timeScale of 0.2 still plays at 0.5.
                audiosource.pitch = 0.5f; //safety check
            }
        }
    }


    void OnCollisionEnter(Collision collision)
    {
        if (audiosource != null && Sounds != null && Sounds.Length > 0)
        {
            // The integer Range excludes its upper bound, so any clip index is valid.
            audiosource.PlayOneShot(Sounds[Random.Range(0, Sounds.Length)]);
        }

        if (ParticleHit)
        {
            GameObject o = Instantiate(ParticleHit, transform.position, transform.rotation);
            // Each spawned effect is destroyed after 3 seconds.
            Destroy(o, 3.0f);
        }
    }
}
