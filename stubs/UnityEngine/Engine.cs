// Stand-in for the Unity engine's player loop. The host (example/ or a test) registers scene builders,
// makes prefabs, presses buttons and steps frames; scripts get their callbacks in Unity's order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<GameObject> pendingWake = new List<GameObject>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static int building;
		static string pendingScene;
		static float fixedClock;

		public static string ActiveScene { get; private set; } = string.Empty;

		/// <summary>Registers the builder that makes the named scene's objects and wires their fields.</summary>
		public static void RegisterScene(string name, Action build) => scenes[name] = build;

		/// <summary>Marks an object made by the host as a prefab asset: outside every scene, no callbacks.</summary>
		public static GameObject Prefab(GameObject go)
		{
			foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
			{
				t.gameObject.asset = true;
				objects.Remove(t.gameObject);
				pendingWake.Remove(t.gameObject);
			}
			return go;
		}

		/// <summary>Runs a builder with callbacks held back, then wakes what it made (Awake, OnEnable).</summary>
		public static void Build(Action build)
		{
			int mark = pendingWake.Count;
			building++;
			try { Guard(build); }
			finally { building--; }
			List<GameObject> made = pendingWake.Skip(mark).ToList();
			pendingWake.RemoveRange(mark, pendingWake.Count - mark);
			foreach (GameObject go in made) WakeOne(go);
		}

		/// <summary>Runs frames: the host's UI events (on the first frame), Start, FixedUpdate and physics,
		/// agents, Update, coroutines, LateUpdate, end of frame, then deferred destroys and scene loads.</summary>
		public static void Step(int frames = 1, Action events = null)
		{
			for (int f = 0; f < frames; f++)
			{
				Time.Advance();
				if (f == 0 && events != null) events();
				StartPhase();
				fixedClock += Time.deltaTime;
				while (fixedClock >= Time.fixedDeltaTime)
				{
					fixedClock -= Time.fixedDeltaTime;
					// Inside FixedUpdate Unity makes Time.deltaTime read as fixedDeltaTime, but
					// this stub leaves it at the frame's delta during these calls, which differs
					// once timeScale or fixedDeltaTime changes.
					Call("FixedUpdate");
					Physics.Step(Time.fixedDeltaTime);
				}
				AI.NavMeshAgent.Step(Time.deltaTime);
				Call("Update");
				Resume(false);
				Call("LateUpdate");
				Resume(true);
				EndFrame();
				Input.EndFrame();
			}
		}

		/// <summary>Destroys every object and clears time, input, scenes and logs (for a fresh test).</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToList()) MarkDestroyed(go);
			objects.Clear();
			pendingWake.Clear();
			destroyQueue.Clear();
			scenes.Clear();
			pendingScene = null;
			ActiveScene = string.Empty;
			fixedClock = 0;
			Time.Reset();
			Input.EndFrame();
			Debug.History.Clear();
		}

		internal static IEnumerable<GameObject> SceneObjects() => objects.Where(g => !g.destroyed).ToList();

		internal static void Register(GameObject go)
		{
			objects.Add(go);
			if (building > 0) pendingWake.Add(go);
		}

		internal static void Guard(Action action)
		{
			try { action(); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (Exception e) { Debug.LogException(e); }
		}

		internal static T Deferred<T>(Func<T> make)
		{
			building++;
			try { return make(); }
			finally { building--; }
		}

		internal static void Wake(GameObject root)
		{
			if (building > 0) return;
			foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
			{
				pendingWake.Remove(t.gameObject);
				WakeOne(t.gameObject);
			}
		}

		static void WakeOne(GameObject go)
		{
			if (go.asset || go.destroyed) return;
			foreach (Component c in go.components.ToList())
				if (c is MonoBehaviour mb) Awaken(mb);
		}

		internal static void Awaken(Component c)
		{
			if (building > 0 || !(c is MonoBehaviour mb) || mb.awoken || mb.go.asset || !mb.go.activeInHierarchy) return;
			mb.awoken = true;
			Invoke(mb, "Awake");
			if (mb.enabled && mb.Alive && mb.go.activeInHierarchy) Invoke(mb, "OnEnable");
		}

		internal static void ActivationChanged(GameObject go, bool active)
		{
			if (go.asset || building > 0) return;
			foreach (Component c in go.components.ToList())
			{
				if (!(c is MonoBehaviour mb)) continue;
				if (active)
				{
					if (!mb.awoken) Awaken(mb);
					else if (mb.enabled) Invoke(mb, "OnEnable");
				}
				else if (mb.awoken)
				{
					if (mb.enabled) Invoke(mb, "OnDisable");
					mb.StopAllCoroutines();
				}
			}
			foreach (Transform child in go.transform)
				if (child.gameObject.activeSelf) ActivationChanged(child.gameObject, active);
		}

		internal static void EnabledChanged(MonoBehaviour mb, bool enabled)
		{
			if (building > 0 || mb.go.asset) return;
			if (!mb.awoken) { Awaken(mb); return; }
			Invoke(mb, enabled ? "OnEnable" : "OnDisable");
		}

		internal static void ScheduleDestroy(Object obj, float t) => destroyQueue.Add((obj, Time.time + Math.Max(t, 0f)));

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy) ActivationChanged(go, false);
				foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
					foreach (Component c in t.gameObject.components.ToList())
						if (c is MonoBehaviour mb && mb.awoken) Invoke(mb, "OnDestroy");
				go.transform.parentTransform?.Children.Remove(go.transform);
				MarkDestroyed(go);
			}
			else if (obj is Component c)
			{
				if (c is Transform) return;
				if (c is MonoBehaviour mb && mb.awoken)
				{
					if (mb.isActiveAndEnabled) Invoke(mb, "OnDisable");
					mb.StopAllCoroutines();
					Invoke(mb, "OnDestroy");
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void MarkDestroyed(GameObject go)
		{
			foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
			{
				t.gameObject.destroyed = true;
				foreach (Component c in t.gameObject.components) c.destroyed = true;
				objects.Remove(t.gameObject);
			}
		}

		internal static void LoadScene(string name) => pendingScene = name;

		static void EndFrame()
		{
			foreach (var entry in destroyQueue.Where(e => e.time <= Time.time).ToList())
			{
				destroyQueue.Remove(entry);
				if (!entry.obj.destroyed) Guard(() => DestroyNow(entry.obj));
			}
			if (pendingScene == null) return;
			string name = pendingScene;
			pendingScene = null;
			if (!scenes.TryGetValue(name, out Action build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.persistent).ToList()) DestroyNow(go);
			ActiveScene = name;
			Build(build);
		}

		static IEnumerable<MonoBehaviour> Behaviours() =>
			objects.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>().ToList());

		static void StartPhase()
		{
			for (int pass = 0; pass < 10; pass++)
			{
				List<MonoBehaviour> due = Behaviours().Where(b => !b.started && b.awoken && b.isActiveAndEnabled).ToList();
				if (due.Count == 0) return;
				foreach (MonoBehaviour b in due)
				{
					if (b.started || !b.isActiveAndEnabled) continue;
					b.started = true;
					Invoke(b, "Start");
				}
			}
		}

		static void Call(string method)
		{
			foreach (MonoBehaviour b in Behaviours())
				if (b.started && b.isActiveAndEnabled) Invoke(b, method);
		}

		static void Invoke(MonoBehaviour b, string method)
		{
			MethodInfo m = Find(b.GetType(), method);
			if (m == null) return;
			if (m.ReturnType == typeof(IEnumerator)) Guard(() => b.StartCoroutine((IEnumerator)m.Invoke(b, null)));
			else Guard(() => m.Invoke(b, null));
		}

		static MethodInfo Find(Type type, string method)
		{
			if (methods.TryGetValue((type, method), out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				found = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			return methods[(type, method)] = found;
		}

		internal static void Advance(Coroutine co)
		{
			co.frame = Time.frameCount;
			co.wait = null;
			bool more = false;
			Guard(() => more = co.routine.MoveNext());
			if (!more || co.done) { co.done = true; return; }
			object current = co.routine.Current;
			if (current is IEnumerator nested && !(current is CustomYieldInstruction)) current = co.owner.StartCoroutine(nested);
			if (current is WaitForSeconds w) co.until = Time.time + w.seconds;
			co.wait = current;
		}

		static void Resume(bool endOfFrame)
		{
			foreach (MonoBehaviour b in Behaviours())
			{
				b.coroutines.RemoveAll(c => c.done);
				foreach (Coroutine co in b.coroutines.ToList())
				{
					if (co.done || !b.Alive) continue;
					bool ready = co.wait switch
					{
						WaitForEndOfFrame _ => endOfFrame,
						WaitForSeconds _ => !endOfFrame && co.frame < Time.frameCount && Time.time >= co.until,
						CustomYieldInstruction y => !endOfFrame && !y.keepWaiting,
						Coroutine other => !endOfFrame && other.done,
						_ => !endOfFrame && co.frame < Time.frameCount,
					};
					if (ready) Advance(co);
				}
			}
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal bool done;
		internal object wait;
		internal float until;
		internal int frame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current => null;

		public bool MoveNext() => keepWaiting;

		public void Reset() { }
	}

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float fixedDeltaTime { get; set; } = 1f / 60f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }
		/// <summary>
		/// Unity reads this from the real clock, while this stub returns the simulated unscaled
		/// time, so it advances exactly 1/60 per stepped frame.
		/// </summary>
		public static float realtimeSinceStartup => unscaledTime;

		internal static void Advance()
		{
			frameCount++;
			// Every frame lasts a fixed 1/60 second here, whereas Unity measures the real time a
			// frame took.
			unscaledDeltaTime = 1f / 60f;
			deltaTime = unscaledDeltaTime * timeScale;
			unscaledTime += unscaledDeltaTime;
			time += deltaTime;
		}

		internal static void Reset()
		{
			time = deltaTime = unscaledTime = unscaledDeltaTime = 0;
			frameCount = 0;
			timeScale = 1f;
		}
	}

	public static class Input
	{
		static readonly HashSet<string> pressed = new HashSet<string>();

		/// <summary>The host presses a button for the next frame.</summary>
		public static void Press(string button) => pressed.Add(button);

		public static bool GetButtonDown(string button) => pressed.Contains(button);

		/// <summary>
		/// In Unity GetButton stays true for every frame the button is held; in this stub it is
		/// true only on the frame it was pressed, just like GetButtonDown.
		/// </summary>
		public static bool GetButton(string button) => pressed.Contains(button);

		internal static void EndFrame() => pressed.Clear();
	}

	public static class Debug
	{
		/// <summary>Every line logged since the last Engine.Reset.</summary>
		public static readonly List<string> History = new List<string>();

		static void Write(string line)
		{
			History.Add(line);
			Console.WriteLine(line);
		}

		public static void Log(object message) => Write(message?.ToString() ?? "Null");

		public static void LogWarning(object message) => Write("Warning: " + message);

		public static void LogError(object message) => Write("Error: " + message);

		public static void LogException(Exception exception) => Write("Exception: " + exception);
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class TextAreaAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;

		/// <summary>
		/// Only the one-type constructor exists here, while Unity's RequireComponent also takes two
		/// or three types.
		/// </summary>
		public RequireComponent(Type requiredComponent) => m_Type0 = requiredComponent;
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		/// <summary>Loads the scene at the end of the frame, through the builder the host registered.</summary>
		public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);

		public static Scene GetActiveScene() => new Scene { name = Engine.ActiveScene };
	}
}
