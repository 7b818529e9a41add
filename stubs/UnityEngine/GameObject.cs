// Stand-in for the Unity engine (GameObject): components, activation, tags, SendMessage by
// reflection, and the Find calls over the live scene objects.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool active = true;
		internal bool persistent;
		internal bool asset;
		Transform tr;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			tr = new Transform();
			Attach(tr);
			Engine.Register(this);
		}

		internal RectTransform MakeRect()
		{
			if (tr is RectTransform r) return r;
			var rect = new RectTransform { gameObject = this };
			tr.MoveTo(rect);
			components[components.IndexOf(tr)] = rect;
			tr = rect;
			return rect;
		}

		void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}

		public Transform transform => tr;

		public GameObject gameObject => this;

		public bool activeSelf => active;

		public bool activeInHierarchy => active && !destroyed && (tr.parent == null || tr.parent.gameObject.activeInHierarchy);

		public bool CompareTag(string t) => tag == t;

		internal void SetActiveRaw(bool value) => active = value;

		public void SetActive(bool value)
		{
			if (value == active || destroyed) return;
			bool was = activeInHierarchy;
			active = value;
			bool now = activeInHierarchy;
			if (was != now) Engine.ActivationChanged(this, now);
		}

		public Component AddComponent(Type type)
		{
			Component c = AddComponentRaw(type);
			Engine.Awaken(c);
			return c;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		internal Component AddComponentRaw(Type type)
		{
			if (type == typeof(RectTransform)) return MakeRect();
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type need in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (need != null && GetComponent(need) == null) AddComponentRaw(need);
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			return c;
		}

		public Component GetComponent(Type type) => components.FirstOrDefault(c => c.Alive && type.IsInstanceOfType(c));

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

		public Component[] GetComponents(Type type) => components.Where(c => c.Alive && type.IsInstanceOfType(c)).ToArray();

		public T[] GetComponents<T>() => GetComponents(typeof(T)).Cast<T>().ToArray();

		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var found = new List<T>();
			Collect(tr, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(Transform t, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy) return;
			found.AddRange(t.gameObject.GetComponents<T>());
			foreach (Transform child in t) Collect(child, includeInactive, found);
		}

		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy) return;
			bool received = false;
			foreach (Component c in components.ToList())
			{
				if (!(c is MonoBehaviour) || !c.Alive) continue;
				for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length <= 1
							&& (x.GetParameters().Length == 0 || value == null || x.GetParameters()[0].ParameterType.IsInstanceOfType(value)));
					if (m == null) continue;
					received = true;
					object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
					Engine.Guard(() => m.Invoke(c, args));
					break;
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			// Unity also accepts a path such as "Parent/Child" here, but this stub matches the
			// whole name only.
			return Engine.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		/// <summary>
		/// Unity throws when the tag is not defined in the project, but this stub has no tag list,
		/// so an unknown tag just gives an empty array.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.SceneObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
	}
}
