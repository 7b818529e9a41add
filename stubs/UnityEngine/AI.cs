// Stand-in for the Unity engine (UnityEngine.AI): a NavMeshAgent that walks straight to its
// destination on the XZ plane at its speed and faces where it walks.
using System;

namespace UnityEngine.AI
{
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public float stoppingDistance;
		Vector3 target;
		bool hasPath;

		public Vector3 velocity { get; set; }

		public Vector3 destination
		{
			get => hasPath ? target : transform.position;
			set => SetDestination(value);
		}

		public bool SetDestination(Vector3 target)
		{
			this.target = target;
			hasPath = true;
			return true;
		}

		internal static void Step(float dt)
		{
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (NavMeshAgent agent in go.GetComponents<NavMeshAgent>())
					if (agent.enabled) agent.Walk(dt);
			}
		}

		void Walk(float dt)
		{
			Transform t = transform;
			Vector3 to = target - t.position;
			to.y = 0f;
			float dist = to.magnitude;
			if (!hasPath || speed <= 0f || dist <= Math.Max(stoppingDistance, 1e-3f))
			{
				velocity = Vector3.zero;
				return;
			}
			Vector3 dir = to / dist;
			t.position += dir * Math.Min(speed * dt, dist);
			t.rotation = Quaternion.LookRotation(dir);
			velocity = dir * speed;
		}
	}
}
