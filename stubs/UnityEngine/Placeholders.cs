// Stand-in for the scene and prefab content that was never written: the placeholder rules of DESIGN.md (UnityEngine)
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Placeholders
	{
		// a script of the game (not an engine or NGUI component)
		internal static bool IsScript(Type t) { return Host.GameAssembly != null && t.Assembly == Host.GameAssembly; }

		// the component added for a type asked: itself, or the engine's usual kind of an abstract one (none for others)
		internal static Type Concrete(Type t)
		{
			if (t == typeof(Collider)) return typeof(BoxCollider);
			if (t == typeof(Renderer)) return typeof(MeshRenderer);
			return t.IsAbstract ? null : t;
		}

		// GetComponent of a missing engine or NGUI component on a placeholder adds it
		internal static Component AddMissing(GameObject go, Type type)
		{
			if (!typeof(Component).IsAssignableFrom(type) || IsScript(type) || go.destroyed) return null;
			Type concrete = Concrete(type);
			return concrete == null ? null : go.AddComponent(concrete);
		}

		// a placeholder child (found or created), carrying a component of that type when given
		internal static Transform Child(Transform parent, string name, Type type, bool always)
		{
			Transform t = null;
			foreach (Transform c in parent.children)
				if (!always && c.name == name && !c.destroyed) { t = c; break; }
			if (t == null)
			{
				GameObject go = Host.NewObject(name, parent.gameObject.asset, true);
				go.activeSelfFlag = parent.gameObject.activeSelf;   // a hidden panel was hidden with its content
				go.layer = parent.gameObject.layer;
				go.transform.SetParentRaw(parent);
				t = go.transform;
			}
			if (type != null && Concrete(type) != null && !typeof(Transform).IsAssignableFrom(type) && t.gameObject.GetComponents(type).Length == 0)
				t.gameObject.AddComponent(Concrete(type));
			return t;
		}

		internal static bool Serialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			// Only public fields count in this stub; Unity also serializes private fields marked
			// with SerializeField.
			return f.IsPublic && SerializableType(f.FieldType);
		}
		static bool SerializableType(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && SerializableType(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && SerializableType(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| (t.Assembly == typeof(Object).Assembly && (t.IsValueType || t == typeof(GUIStyle)))
				|| (t.IsDefined(typeof(SerializableAttribute), false) && !t.IsInterface && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly);
		}

		// fills a script's null serialized fields as its scene or prefab would have them
		internal static void Fill(Component c)
		{
			for (Type t = c.GetType(); t != null && IsScript(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!Serialized(f) || f.GetValue(c) != null) continue;
					Type ft = f.FieldType;
					object value = null;
					if (ft == typeof(GameObject)) value = Child(c.transform, f.Name, null, false).gameObject;
					else if (ft == typeof(Transform)) value = Child(c.transform, f.Name, null, false);
					else if (typeof(Component).IsAssignableFrom(ft)) value = Above(c.transform, ft) ?? Child(c.transform, f.Name, ft, false).gameObject.GetComponent(ft);
					else if (ft == typeof(string)) value = "";
					else if (typeof(Object).IsAssignableFrom(ft) && ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null && ft != typeof(Object))
					{
						value = Activator.CreateInstance(ft, true);   // a blank texture, clip, material...
						((Object)value).name = f.Name;
					}
					else if (ft.IsArray) value = Array.CreateInstance(ft.GetElementType(), 0);
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(ft);
					else if (ft.IsClass && ft.GetConstructor(Type.EmptyTypes) != null) value = Activator.CreateInstance(ft);
					if (value != null) f.SetValue(c, value);
				}
		}

		// a game script of that type on the object or above it (a reference to it, rather than a new one without end)
		static Component Above(Transform t, Type type)
		{
			if (!IsScript(type)) return null;
			for (; t != null; t = t.parent)
				foreach (Component c in t.gameObject.components)
					if (type.IsInstanceOfType(c)) return c;
			return null;
		}
	}
}
