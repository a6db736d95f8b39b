// Stand-in for Unity's GameObject: components, activation, tags, Find, messages (UnityEngine)
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal bool placeholder;   // blank stand-in for scene/prefab content (DESIGN.md placeholder rules)
		internal bool asset;         // a prefab template: not in the scene, no lifecycle
		Transform mTransform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			asset = Host.creatingAsset;
			placeholder = Host.creatingPlaceholder;
			mTransform = (Transform)Host.Construct(typeof(Transform), this);
			this.components.Add(mTransform);
			if (!asset) Host.Register(this);
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return mTransform; } }
		public GameObject gameObject { get { return this; } }
		public int layer { get; set; }
		public string tag { get; set; } = "Untagged";

		// Unity 3: an object's active flag is its own; a child set active under an inactive parent updates and draws
		internal bool activeSelf { get { return activeSelfFlag; } }
		public bool active { get { return activeSelfFlag; } set { SetActive(value); } }
		internal void SetActive(bool value)
		{
			if (activeSelfFlag == value) return;
			Host.ChangeActivation(this, () => activeSelfFlag = value);
		}
		public void SetActiveRecursively(bool value)
		{
			Host.ChangeActivation(this, () => SetFlagRecursively(mTransform, value));
		}
		static void SetFlagRecursively(Transform t, bool value)
		{
			t.gameObject.activeSelfFlag = value;
			foreach (Transform c in t.children) SetFlagRecursively(c, value);
		}

		internal Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			// A missing component gives null in Unity, but a placeholder object here gets one from
			// Placeholders.AddMissing instead.
			return placeholder ? Placeholders.AddMissing(this, type) : null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		internal Component[] GetComponents(Type type) { return components.FindAll(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray(); }
		public T[] GetComponents<T>() where T : Component { return Array.ConvertAll(GetComponents(typeof(T)), c => (T)c); }

		internal Component GetComponentInChildren(Type type)
		{
			Component c = Find(mTransform, type);
			if (c == null && placeholder) c = Placeholders.AddMissing(this, type);
			return c;
		}
		static Component Find(Transform t, Type type)
		{
			if (t.gameObject.activeSelf)
				foreach (Component c in t.gameObject.components)
					if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			foreach (Transform child in t.children)
			{
				Component c = Find(child, type);
				if (c != null) return c;
			}
			return null;
		}
		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }
		internal Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			Collect(mTransform, type, includeInactive, found);
			return found.ToArray();
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)c); }
		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }
		static void Collect(Transform t, Type type, bool includeInactive, List<Component> found)
		{
			if (includeInactive || t.gameObject.activeSelf)
				foreach (Component c in t.gameObject.components)
					if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
			foreach (Transform child in t.children) Collect(child, type, includeInactive, found);
		}

		public Component AddComponent(Type type) { return Host.AddComponent(this, type); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public void SendMessage(string methodName) { Messages.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { Messages.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { Messages.Send(this, methodName, null, false, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Messages.Send(this, methodName, value, true, options); }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public static GameObject Find(string name)
		{
			string path = name.TrimStart('/');
			foreach (GameObject go in Host.Objects())
			{
				if (!go.activeSelf) continue;
				if (name.IndexOf('/') < 0) { if (go.name == name) return go; }
				else if (Host.PathMatches(go.transform, path, name.StartsWith("/"))) return go;
			}
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag)
		{
			// An undefined tag just finds nothing in this stub, unlike Unity, which throws for a
			// tag that is not defined.
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Host.Objects().FindAll(go => go.activeSelf && go.tag == tag).ToArray();
		}
	}
}
