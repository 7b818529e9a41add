using UnityEngine;

public class RagdollForce : MonoBehaviour {
	
	public Vector3 startingVelocity = Vector3.zero;

	// Use this for initialization
	void Start () {
		// Every rigidbody in the hierarchy, including this object's own, gets the same velocity
		// once at Start.
		Rigidbody[] bodies = gameObject.GetComponentsInChildren<Rigidbody>();
		foreach(Rigidbody r in bodies) {
			r.velocity = startingVelocity;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
