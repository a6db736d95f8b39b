// Stand-in for Unity's Instantiate: deep copy of a hierarchy and its components' serialized fields, inner references remapped (UnityEngine)
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Clone
	{
		static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(GameObject) };

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if ((object)original == null || original.destroyed) throw new ArgumentException("The thing you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			// Unity's Instantiate returns a new copy of a texture, material or clip, where this
			// gives back the very same instance.
			if (src == null) return original;   // textures, clips...: blank placeholders, shared
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CopyTree(src, map, pairs);
			root.name = src.name + "(Clone)";
			Transform rt = root.transform;
			rt.localPosition = position ?? src.transform.position;
			rt.localRotation = rotation ?? src.transform.rotation;
			rt.localScale = src.transform.lossyScale;
			foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map);
			List<GameObject> sub = Host.Subtree(root);
			foreach (GameObject g in sub) { g.asset = false; Host.Register(g); }
			foreach (GameObject g in sub)
				if (!g.destroyed && g.activeSelf) Host.Activated(g);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject go = Host.NewObject(src.name, true, src.placeholder);
			go.activeSelfFlag = src.activeSelfFlag;
			go.layer = src.layer;
			go.tag = src.tag;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = Host.Construct(c.GetType(), go);
				go.components.Add(copy);
				if (c is Behaviour) ((Behaviour)copy).enabledFlag = ((Behaviour)c).enabledFlag;
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in src.transform.children)
				if (!child.destroyed) CopyTree(child.gameObject, map, pairs).transform.SetParentRaw(go.transform);
			return go;
		}

		// game scripts: their serialized fields, as Unity copies them; engine and plug-in stand-ins: their state (not event handlers)
		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != null && Array.IndexOf(engineBases, t) < 0; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (Placeholders.IsScript(t) && !Placeholders.Serialized(f)) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			object mapped;
			if (value == null) return null;
			if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
			Array array = value as Array;
			if (array != null && array.Rank == 1)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			Type type = value.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object o in (IList)value) list.Add(Remap(o, map));
				return list;
			}
			// Other objects, such as instances of serializable classes, stay shared between
			// original and clone; Unity copies them by value.
			return value;
		}
	}
}
