/*
 * Captures the body's starting pose in Awake. Each enable resets the body to that pose and applies
 * a random impulse torque and force, and disabling zeros its velocities.
 */
using UnityEngine;

public class TorqueForce : MonoBehaviour {


	public Rigidbody rig;

	Vector3 postmp;
	Quaternion rottmp;
	Vector3 lopostmp;
	Quaternion lorottmp;
	public float ForceTorque = 10;
	public float Forces = 100;
	// Use this for initialization
	void Awake () {
	
		if(rig == null)
			rig = GetComponent<Rigidbody>();

		postmp = rig.transform.position;
		rottmp = rig.transform.rotation;
		lopostmp = rig.transform.localPosition;
		lorottmp = rig.transform.localRotation;
	}

	void Start()
	{

	}

	void OnEnable()
	{


		if(rig)
		{
			rig.transform.localRotation = lorottmp;
			rig.transform.localPosition = lopostmp;
			// The world pose is applied after the local one, so the world values win.
			rig.transform.rotation = rottmp;
			rig.transform.position = postmp;

		// The Euler angles run from 0 to 360, so with ForceTorque 10 each torque axis gets up to
		// 360.
		rig.AddTorque(Random.rotation.eulerAngles * ForceTorque * 0.1f, ForceMode.Impulse);
			// With Forces 100, x and z range within ±5 and y from 0 to 10.
			rig.AddForce(new Vector3(Random.Range(-Forces,Forces) * 0.5f,Random.Range(0,Forces),Random.Range(-Forces,Forces)*0.5f) * 0.1f, ForceMode.Impulse);
		}
	}

	void OnDisable()
	{
		if(rig)
		{
			rig.velocity = Vector3.zero;
			rig.angularVelocity = Vector3.zero;
		}
	}
}
