/*
 * Barrel-style object with hit points. HitDamage lowers HP, and on the next Update at or below
 * zero it damages and pushes everything within the radius, spawns a timed effect and destroys
 * itself.
 */
using UnityEngine;

public class ExplosiveObject : MonoBehaviour {

    public GameObject FX;
    public float Damage = 200;
    public float lifeTimeFX = 1f;
    public float HP = 10;
    public float Force = 1000f;
    public float Radius = 50f;

	// Use this for initialization
	void Start () {
        // The radius grows by half for each BarrelExplose level; at level 1, 50 becomes 75.
        Radius *= 1 + 0.5f * ZS.gameData.BarrelExplose;
    }

    /// <summary>
    /// Only lowers HP; the explosion waits for Update, so several hits in one frame still cause a
    /// single explosion.
    /// </summary>
    public void HitDamage(float damage)
    {
        HP -= damage;
    }

    // Update is called once per frame
    void Update () {
		
        if(HP <= 0)
        {
            DoExplosive();
            // The object is destroyed in the same frame as DoExplosive, right after it.
            Destroy(gameObject);
        }
	}

    void DoExplosive()
    {
        Vector3 pos = transform.position;
        Collider[] colliders = Physics.OverlapSphere(pos, Radius);
        foreach (Collider hit in colliders)
        {
            var package = new DamagePackage();
            package.Damage = (int)Damage;
            package.HitForce = (hit.transform.position - pos).normalized * Force;
            package.Point = pos;

            // Sends the same message and package shape as ExplosiveDamage, so receivers handle
            // both the same way.
            hit.SendMessage("ApplyDamagExplosion", package, SendMessageOptions.DontRequireReceiver);

            Rigidbody rb = hit.GetComponent<Rigidbody>();
            if (rb != null)
            {
                rb.AddExplosionForce(Force, pos, Radius, 3f,ForceMode.Force);
            }
        }

        if (FX)
        {
            var fx = Instantiate(FX.gameObject, transform.position, transform.rotation);
            // The effect instance is removed after lifeTimeFX seconds, without depending on this
            // object's lifetime.
            Destroy(fx.gameObject, lifeTimeFX);
        }
            
    }
   
}
