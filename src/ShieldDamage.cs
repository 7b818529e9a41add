/*
 * Gives a shield object hit points that ApplyDamage reduces, with a hit sound and a push. Update
 * watches for HP reaching zero, then frees the body and, if DestroyOnDead is set, spawns
 * DeadObject and removes the shield.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class ShieldDamage : MonoBehaviour
{

    public int HP;
    public AudioClip[] SoundHit;
    public AudioSource audiosource;
    public GameObject DeadObject;
    public Rigidbody Rig;


    public bool DestroyOnDead = true;


    void Start()
    {
        if (!Rig)
        {
            Rig = GetComponent<Rigidbody>();
        }

        if (Rig)
        {
            Rig.isKinematic = true;
        }

        // Scales the base HP by the bunker level, so 100 HP at level 2 becomes 300.
        HP = (int)(HP * (1f + ZS.gameData.BunkerLevel));
        audiosource = GetComponent<AudioSource>();
    }


    /// <summary>
    /// Applies the damage.
    /// </summary>
    /// <param name="dm">Dm.</param>
    public void ApplyDamage(ZDamage dm)
    {
        HP -= dm.Dm;

        if (Rig)
        {
            Rig.AddForceAtPosition(dm.Force, dm.Point, ForceMode.Impulse);
        }

        if (SoundHit.Length > 0)
        {
            audiosource.PlayOneShot(SoundHit[Random.Range(0, SoundHit.Length)]);
        }
    }


    public void Dead()
    {
        if (DeadObject)
        {
            Instantiate(DeadObject, transform.position, transform.rotation);
        }
    }

    void Update()
    {
        if (HP <= 0)
        {
            if (Rig)
            {
                // Physics takes over only once HP reaches zero; the body stays kinematic before
                // that.
                Rig.isKinematic = false;
            }

            if (DestroyOnDead)
            {
                Dead();
                Destroy(gameObject);
            }
        }
    }
}
