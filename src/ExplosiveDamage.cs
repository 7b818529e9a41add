/*
 * Explodes once, as soon as the object starts: every collider within the radius receives an
 * "ApplyDamagExplosion" message with damage and a push direction, and every rigidbody gets an
 * explosion force.
 */
using UnityEngine;

public class ExplosiveDamage : MonoBehaviour {

    public float Damage = 200;
    public float Force = 1000f;
    public float Radius = 50f;

	// Use this for initialization
	void Start () {

        // The radius grows by half for each SpecialRoundRad level; at level 2, 50 becomes 100.
        Radius *= 1 + 0.5f * ZS.gameData.SpecialRoundRad;

        Vector3 pos = transform.position;
        Collider[] colliders = Physics.OverlapSphere(pos, Radius);
        foreach(Collider hit in colliders)
        {
            // A package is built for each collider, so an object with several colliders receives
            // several messages.
            var package = new DamagePackage();
            package.Damage = (int)Damage;
            package.HitForce = (hit.transform.position - pos).normalized * Force;
            package.Point = pos;

            // DontRequireReceiver lets colliders that have no handler be skipped without an error.
            hit.SendMessage("ApplyDamagExplosion", package, SendMessageOptions.DontRequireReceiver);

            Rigidbody rb = hit.GetComponent<Rigidbody>();
            if(rb != null)
            {
                // An upward modifier of 3 makes the push lift bodies as well as push them outward.
                rb.AddExplosionForce(Force, pos, Radius,3f,ForceMode.Force);
            }
            
        }      

    }

    
   
}
