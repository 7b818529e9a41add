/*
 * Moves an enemy with its NavMeshAgent and Animator. With no target it wanders to random points in
 * a square of half-width PatolDistance around the world origin, choosing a new point every
 * AiDelayMin to AiDelayMax seconds. SetTarget sends it toward a jittered point near a target
 * instead. Each Update first casts a short forward ray: a hit on TargetTag stops movement and, at
 * most once per AttackRate seconds, sends ApplyDamage with a ZDamage. Hits and dealt attacks
 * freeze the agent for two seconds, and Alert doubles its speed.
 */
using UnityEngine;
using UnityEngine.AI;
using System;

[RequireComponent(typeof(DamageManager))]
public class EnemyMecanim : MonoBehaviour {
	
	public NavMeshAgent NavAgent;
	public Animator animator;
	public AudioClip[] footstepSound;

	public float Speed = 3;
	public float PatolDistance = 200;
	public float AiDelayMax = 10;
	public float AiDelayMin = 1;
	public float AttackRate = 1;
	public int Damage = 1;
	public float Force = 10;
	
	public Vector3 targetPosition;
	public GameObject Target;
	public string TargetTag = "PlayerObject";
	public bool Alert = false;
	float timethink;

	public AudioSource Audio;

	float speedTemp;
	float timeFreeze;

	bool attacking;
	float timeatktmp;

	void Start () {
	
	}

	public void SetTarget(GameObject target)
	{
		Target = target;
		// The integer overload of Random.Range excludes its maximum, so each axis offset is -2 to
		// 1.
		targetPosition = Target.transform.position + new Vector3(UnityEngine.Random.Range(-2,2),0,UnityEngine.Random.Range(-2,2));
		// Adds 0 to 0.099 to Speed, so a Speed of 3 gives 3.000 to 3.099 per agent.
		speedTemp = Speed + UnityEngine.Random.Range(0,100) * 0.001f;
		NavAgent.SetDestination(targetPosition);
		NavAgent.speed = speedTemp;
	}

	void Awake()
	{
		if(NavAgent == null)
		   NavAgent = GetComponent<NavMeshAgent>();
		if(Audio == null)
		   Audio = GetComponent<AudioSource>();
		if(animator == null)
		   animator = GetComponent<Animator>();
	}

	public void GameOver()
	{
		// Relies on a scene object with this exact name, since SetTarget reads its transform right
		// away.
		SetTarget(GameObject.Find("GameTarget2"));
		Alert = true;
	}

	void OnHit()
	{
		if(animator)
		{
			animator.SetTrigger("Hit");
			if(!ZS.gameData.Silencer)
			Alert = true;
			timeFreeze = Time.time + 2;
		}
	}
	
	// Update is called once per frame
	void Update () {

		if(!isActiveAndEnabled || !gameObject.activeSelf)
			return;

		TargetCheck();
		
		if(Target == null)
		{
			if(timethink <= 0)
			{
				targetPosition = new Vector3(UnityEngine.Random.Range(-PatolDistance,PatolDistance),0,UnityEngine.Random.Range(-PatolDistance,PatolDistance));
				NavAgent.SetDestination(targetPosition);
				timethink = UnityEngine.Random.Range(AiDelayMin,AiDelayMax);
			}else
			timethink -= 1 * Time.deltaTime;
		}

		float vel = NavAgent.velocity.magnitude;
		// When frozen or attacking, vel keeps the agent's actual velocity for the animator. Alert
		// forces the animation value to 2.
		if(timeFreeze > Time.time || attacking)
		{
			NavAgent.speed = 0;
		}else if(Alert)
		{
			vel = 2;
			NavAgent.speed = speedTemp * 2;
		}
		else
			NavAgent.speed = speedTemp;

		animator.SetFloat("MoveVelocity", vel);


	}

	void TargetCheck()
	{
		// This is reset every frame, so it is only true on frames where the ray currently hits the
		// target.
		attacking = false;
		RaycastHit hit;
		// The ray starts 0.2 up and one unit behind the enemy and is 3 long, so it reaches about 2
		// units in front.
		if(Physics.Raycast(transform.position + Vector3.up * 0.2f - transform.forward, transform.forward, out hit, 3f))
		{
			if(hit.collider.CompareTag(TargetTag))
			{
				animator.SetTrigger("Attack");
				attacking = true;
				// The Attack trigger fires on every frame that hits, but damage and the freeze
				// happen only once AttackRate seconds have passed.
				if(Time.time > timeatktmp + AttackRate)
				{
					timeatktmp = Time.time;
					timeFreeze = Time.time + 2;
					ZDamage zm = new ZDamage();
					zm.Dm = Damage;
					zm.Point = hit.point;
					zm.Force = (transform.forward + Vector3.up) * Force;
					hit.collider.SendMessage("ApplyDamage", zm, SendMessageOptions.DontRequireReceiver);
				}
			}
			
		}
	}

}
