// Stand-in for the Unity engine (Component, Behaviour, MonoBehaviour): the script base classes and
// their coroutines; the engine loop in Engine.cs calls the lifecycle methods.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] internal GameObject go;

		public GameObject gameObject { get => go; internal set => go = value; }

		public Transform transform => go.transform;

		public string tag { get => go.tag; set => go.tag = value; }

		public override string name { get => go.name; set => go.name = value; }

		public bool CompareTag(string t) => go.tag == t;

		public Component GetComponent(Type type) => go.GetComponent(type);

		public T GetComponent<T>() => go.GetComponent<T>();

		public T[] GetComponents<T>() => go.GetComponents<T>();

		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);

		public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);

		public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, options);

		public void SendMessage(string methodName, object value, SendMessageOptions options) => go.SendMessage(methodName, value, options);
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get => isEnabled;
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (this is MonoBehaviour mb && go != null && go.activeInHierarchy) Engine.EnabledChanged(mb, value);
			}
		}

		public bool isActiveAndEnabled => isEnabled && Alive && go.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken;
		[NonSerialized] internal bool started;
		[NonSerialized] internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			// Unity refuses, with an error, to start a coroutine on an inactive object; this stub
			// starts it anyway and runs its first step at once.
			var co = new Coroutine(this, routine);
			coroutines.Add(co);
			Engine.Advance(co);
			return co;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in coroutines) co.done = true;
			coroutines.Clear();
		}
	}
}
