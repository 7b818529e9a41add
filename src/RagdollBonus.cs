/*
 * Pays a one-time money bonus when a ragdoll part hits something after flying fast. During a
 * started game, FixedUpdate arms the bonus and remembers the speed once the body passes 11 units
 * per second, and the next collision turns that into money and a pooled effect.
 */
using UnityEngine;

public class RagdollBonus : MonoBehaviour
{
    public GameObject BonusFX;
    public float MagnitudeBonus = 10;
    public float LifeTime = 5;
    public int MoneyPlus;
    public int ScorePlus;

    bool isActived = false;
    Rigidbody rigidBody;
    bool bonusActive;
    float magnatudeTmp;


    // Use this for initialization
    void Start()
    {
        rigidBody = GetComponent<Rigidbody>();
        bonusActive = false;
    }

    void FixedUpdate()
    {
        if (!isActiveAndEnabled || !gameObject.activeSelf)
        {
            return;
        }

        if (!rigidBody)
        {
            return;
        }

        if (rigidBody.isKinematic) { return; }

        //Disable when dead
        if (transform.root && !transform.root.gameObject.activeSelf)
        {
            return;
        }

        if (!ZS.gamePlay || !ZS.gamePlay.GameStarted)
        {
            return;
        }

        if (isActived) { return; }

        if (rigidBody.velocity.magnitude > 11f)
        {
            // Overwritten on every fast physics step, so the bonus uses the last speed above the
            // threshold even if the body slowed before the hit.
            magnatudeTmp = rigidBody.velocity.magnitude;
            bonusActive = true;

        }
    }

    void ActiveBonus()
    {
        if (BonusFX)
        {
            // Speed is scaled by a tenth and truncated: 25 gives (int)2.5 = 2, so MoneyPlus 3 adds
            // 6, while speeds just above the 11 threshold pay one unit of MoneyPlus.
            ZS.gamePlay.MoneyBonus += MoneyPlus * (int)(magnatudeTmp * 0.1f);

            GameObject fx = ZS.pool.Instantiate(BonusFX, transform.position, Quaternion.identity, LifeTime);
            fx.transform.forward = Vector3.up;
            // Without BonusFX nothing is paid and the part can arm again on a later fast flight.
            isActived = true;
        }
    }


    void OnCollisionEnter(Collision collision)
    {
        if (!isActiveAndEnabled || !gameObject.activeSelf)
        {
            return;
        }

        if (!rigidBody)
        {
            return;
        }

        if (rigidBody.isKinematic) { return; }

        //Disable when dead
        if (transform.root && !transform.root.gameObject.activeSelf)
        {
            return;
        }

        if (isActived) { return; }

        if (bonusActive)
        {
            ActiveBonus();
            bonusActive = false;
        }

    }
}
