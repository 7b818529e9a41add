/*
 * Runs a pooled ragdoll's life. OnEnable restores the head effect's captured pose, restarts its
 * particles and makes the whole hierarchy physical. LateUpdate waits at least one second, then for
 * the root body's speed to drop to 0.1 or below. Two seconds after that it turns the hierarchy
 * kinematic again. Setup picks the headless look for kill type 2.
 */
using UnityEngine;

public class RagdollController : MonoBehaviour {

	public GameObject Head;
	public GameObject HeadFX;
	public float Duration = 2;
	public float TimeScaleAction = 0;
	ParticleSystem headparticle;
	public Rigidbody rootRagdoll;
	public AudioSource audio;
	public SoundFX soundFx;
	Vector3 postmp;
	Quaternion rottmp;
	float durationTmp;
	bool isstopped;
	bool ispassed;

	float stopTmp;
	bool done;
	void Awake()
	{
		if(HeadFX)
		{
			// The world pose is captured once, so every reuse starts the effect from the same
			// place.
			postmp = HeadFX.transform.position;
			rottmp = HeadFX.transform.rotation;
			headparticle = HeadFX.GetComponent<ParticleSystem>();
		}
	}

	void OnEnable()
	{
		if(headparticle)
		{
			headparticle.Play();
		}

		if(HeadFX)
		{
			HeadFX.transform.position = postmp;
			HeadFX.transform.rotation = rottmp;
		}

		EnableRagdoll(transform, true);
		durationTmp = Time.time;

		isstopped = false;
		done = false;
		
	}

	void OnDisable()
	{
		if(Head)
			Head.SetActive(true);

		if(HeadFX)
			HeadFX.SetActive(false);
	}

	/// <summary>
	/// Kill type 2 hides Head and shows HeadFX, and any other value restores the head. Nothing
	/// happens without Head.
	/// </summary>
	public void Setup(int killtype)
	{
		if(Head)
		{
			if(killtype == 2)
			{
				Head.SetActive(false);
				if(HeadFX) HeadFX.SetActive(true);
			}else
			{
				Head.SetActive(true);
				if(HeadFX) HeadFX.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Walks every descendant recursively and toggles only box, capsule and sphere colliders. When
	/// disabling, velocities are zeroed before the body turns kinematic.
	/// </summary>
	public void EnableRagdoll(Transform dst, bool isenabled)
	{
		Rigidbody rg = dst.GetComponent<Rigidbody>();
		BoxCollider box = dst.GetComponent<BoxCollider>();
		CapsuleCollider capsule = dst.GetComponent<CapsuleCollider>();
		SphereCollider sphere = dst.GetComponent<SphereCollider>();

		if(box)
		box.enabled = isenabled;

		if(capsule)
			capsule.enabled = isenabled;

		if(sphere)
			sphere.enabled = isenabled;

		if(rg)
		{
			if(!isenabled)
			{
				rg.velocity = Vector3.zero;
				rg.angularVelocity = Vector3.zero;
			}
			rg.isKinematic = !isenabled;
		}
			
		foreach(Transform child in dst)
		{
			EnableRagdoll(child, isenabled);
		}
	}

	void Start () {
	
	}

	void LateUpdate()
	{

		// Once isstopped is set, the check never runs again until the next OnEnable resets it.
		if(rootRagdoll && Time.time > durationTmp + 1 && !isstopped)
		{
			if(rootRagdoll.velocity.magnitude <= 0.1f)
			{
				stopTmp = Time.time;
				done = false;
				isstopped = true;
			}
		}

		if(isstopped && !done)
		{
			if(Time.time > stopTmp + 2)
			{
				EnableRagdoll(transform, false);
				done = true;
			}
		}


	}


}
