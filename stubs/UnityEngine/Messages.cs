// Stand-in for Unity's message dispatch: SendMessage and script methods reached by name, private ones too (UnityEngine)
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

		// every method of that name on the type or its bases (most derived first)
		static MethodInfo[] Methods(Type type, string name)
		{
			MethodInfo[] found;
			lock (cache)
			{
				if (cache.TryGetValue((type, name), out found)) return found;
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(Flags))
						if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
				found = list.ToArray();
				cache[(type, name)] = found;
			}
			return found;
		}

		// the method a message reaches: one taking the argument, else one without parameters
		internal static MethodInfo Find(Type type, string name, object value, bool hasValue, out bool passValue)
		{
			passValue = false;
			MethodInfo noArgs = null;
			foreach (MethodInfo m in Methods(type, name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) { if (noArgs == null) noArgs = m; continue; }
				Type p = ps[0].ParameterType;
				if (hasValue && (value == null ? !p.IsValueType : p.IsInstanceOfType(value))) { passValue = true; return m; }
			}
			return noArgs;
		}

		// calls a method by name on a script; logs the script's exception as Unity does; returns what it returned
		internal static object CallByName(Component target, string name, object value, bool hasValue)
		{
			bool pass;
			MethodInfo m = Find(target.GetType(), name, value, hasValue, out pass);
			if (m == null)
			{
				Debug.LogError("Trying to call method " + target.GetType().Name + "." + name + " which does not exist.");
				return null;
			}
			return Invoke(target, m, pass ? new object[] { value } : null);
		}

		internal static object Invoke(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
		}

		// a lifecycle message (Awake, Start, Update, ...): called only when the script has it
		internal static object Lifecycle(Component target, string name)
		{
			foreach (MethodInfo m in Methods(target.GetType(), name))
				if (m.GetParameters().Length == 0) return Invoke(target, m, null);
			return null;
		}
		internal static bool Has(Type type, string name) { return Methods(type, name).Length > 0; }

		internal static bool Deliver(GameObject go, string name, object value, bool hasValue)
		{
			bool received = false;
			if (go.destroyed || !go.activeSelf) return false;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.destroyed) continue;
				bool pass;
				MethodInfo m = Find(c.GetType(), name, value, hasValue, out pass);
				if (m == null) continue;
				received = true;
				object r = Invoke(c, m, pass ? new object[] { value } : null);
				if (r is System.Collections.IEnumerator) ((MonoBehaviour)c).StartCoroutine((System.Collections.IEnumerator)r);
			}
			return received;
		}

		internal static void Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			if (!Deliver(go, name, value, hasValue) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}
	}
}
