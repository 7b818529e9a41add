// Stand-in for the Unity engine (UnityEngine.Object): Unity's fake null, Instantiate with
// references remapped into the copy, deferred Destroy, DontDestroyOnLoad and the Find calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		readonly int id = ++nextId;
		internal bool destroyed;
		string objectName;

		public virtual string name { get => objectName; set => objectName = value; }

		internal bool Alive => !destroyed;

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed;
			bool bNull = b is null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

		public override bool Equals(object other) => other is Object o ? this == o : other is null && destroyed;

		public override int GetHashCode() => id;

		public override string ToString() => name + " (" + GetType().Name + ")";

		public static void Destroy(Object obj) => Destroy(obj, 0f);

		public static void Destroy(Object obj, float t)
		{
			if (!obj) return;
			Engine.ScheduleDestroy(obj, t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go) go.transform.root.gameObject.persistent = true;
		}

		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();

		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsAssignableFrom(typeof(GameObject))) found.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)) found.Add(c);
			}
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
			return result as Object[] ?? found.ToArray();
		}

		public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();

		public static Object Instantiate(Object original) => CloneOf(original, null, null, null);

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => CloneOf(original, position, rotation, null);

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => CloneOf(original, position, rotation, parent);

		public static T Instantiate<T>(T original) where T : Object => (T)CloneOf(original, null, null, null);

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)CloneOf(original, position, rotation, null);

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)CloneOf(original, position, rotation, parent);

		static Object CloneOf(Object original, Vector3? position, Quaternion? rotation, Transform parent)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			// Materials, meshes and other non-scene objects throw here, unlike Unity, which clones
			// any Object passed to Instantiate.
			if (source == null) throw new ArgumentException("Only game objects and components are instantiated here.");

			var map = new Dictionary<Object, Object>();
			GameObject copy = Engine.Deferred(() => CopyHierarchy(source, map));
			copy.name = source.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
			if (parent) copy.transform.SetParent(parent, false);
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			Engine.Wake(copy);
			return original is GameObject ? copy : map[original];
		}

		static GameObject CopyHierarchy(GameObject source, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.SetActiveRaw(source.activeSelf);
			map[source] = copy;
			Transform st = source.transform, ct = copy.transform;
			if (st is RectTransform) ct = copy.MakeRect();
			ct.CopyLocal(st);
			map[st] = ct;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				map[c] = copy.AddComponentRaw(c.GetType());
			}
			foreach (Transform child in st)
			{
				GameObject cc = CopyHierarchy(child.gameObject, map);
				cc.transform.SetParent(ct, false);
				cc.transform.CopyLocal(child);
			}
			return copy;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsLiteral) continue;
					bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField), false) || t.Assembly == typeof(Object).Assembly;
					if (!serialized || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return o is not null && map.TryGetValue(o, out Object mapped) ? mapped : value;
			if (value is Events.UnityEventBase e) return e.Copy(x => (Object)Remap(x, map));
			if (value is Array array)
			{
				var copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}
	}
}
