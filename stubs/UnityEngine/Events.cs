// Stand-in for the Unity engine (UnityEngine.Events): an event with the calls an inspector wires to it;
// Instantiate keeps them, pointed at the copy's own target and argument.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase
	{
		internal List<(Object target, MethodInfo method, Object argument)> calls = new List<(Object, MethodInfo, Object)>();

		internal UnityEventBase Copy(Func<Object, Object> remap)
		{
			var copy = (UnityEventBase)MemberwiseClone();
			copy.calls = calls.Select(c => (remap(c.target), c.method, remap(c.argument))).ToList();
			return copy;
		}

		protected void InvokeCalls()
		{
			foreach (var c in calls.ToList())
				if (c.target) Engine.Guard(() => c.method.Invoke(c.target, new object[] { c.argument }));
		}
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		public void Invoke(T0 arg0) => InvokeCalls();
	}

	/// <summary>The inspector's wiring (UnityEditor.Events.UnityEventTools in Unity): a call with an object argument.</summary>
	public static class UnityEventTools
	{
		public static void AddObjectPersistentListener<T>(UnityEventBase unityEvent, UnityAction<T> call, T argument) where T : Object
		{
			unityEvent.calls.Add(((Object)call.Target, call.Method, argument));
		}
	}
}
