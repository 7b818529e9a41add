using UnityEngine;

/// <summary>
/// The enemy's health. HP is full again on each spawn from the pool. At 0 it scores once,
/// leaves a ragdoll and a saved corpse, and goes back to the pool.
/// </summary>
public class DamageManager : MonoBehaviour
{
    public int HP = 100;
    public int Score = 100;
    public GameObject DeadRagdoll;
    // Index into DeadPool.DeadBody for the corpse shown again at the end of the round.
    public int DeadBodyIndex;

    private int hpMax;
    private bool dead;

    void Awake()
    {
        hpMax = HP;
    }

    void OnEnable()
    {
        HP = hpMax;
        dead = false;
    }

    //KillType 0:body ; 1:leg; 2:head
    public void ApplyDamage(int damage, string partTag)
    {
        int killType = 0;
        if (partTag == "Head")
        {
            killType = 2;
        }
        else if (partTag == "Leg")
        {
            killType = 1;
        }
        TakeDamage(damage, killType);
    }

    // Sentry fire: a teammate kill.
    public void ApplyDamageTest(int damage)
    {
        TakeDamage(damage, -1);
    }

    public void ApplyDamagExplosion(DamagePackage package)
    {
        TakeDamage(package.Damage, 7);
    }

    void TakeDamage(int damage, int killType)
    {
        if (dead)
        {
            return;
        }

        HP -= damage;
        SendMessage("OnHit", SendMessageOptions.DontRequireReceiver);

        if (HP <= 0)
        {
            dead = true;
            Dead(killType);
        }
    }

    void Dead(int killType)
    {
        Vector3 position = transform.position;
        Quaternion rotation = transform.rotation;

        float distance = 0;
        if (ZS.gamePlay.Player)
        {
            distance = Vector3.Distance(ZS.gamePlay.Player.transform.position, position);
        }
        ZS.gamePlay.AddScore(Score, distance, killType, position);

        // The pool is gone only in the last moment of a finished round.
        if (ZS.pool)
        {
            if (DeadRagdoll)
            {
                GameObject ragdoll = ZS.pool.Instantiate(DeadRagdoll, position, rotation, ZS.gameData.RagdollDuration);
                RagdollController controller = ragdoll.GetComponent<RagdollController>();
                if (controller)
                {
                    controller.Setup(killType);
                }
            }
            ZS.pool.deadPool.SaveDead(position, rotation, DeadBodyIndex);
        }

        if (killType != -1)
        {
            AutoNiceShot niceShot = FindObjectOfType<AutoNiceShot>();
            if (niceShot)
            {
                niceShot.SnapATarget(position);
            }
        }

        ObjectPool pool = GetComponent<ObjectPool>();
        if (pool)
        {
            pool.Destroying();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
