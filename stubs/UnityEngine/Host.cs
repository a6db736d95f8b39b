// Stand-in for Unity's player: the object registry, the lifecycle, the frame loop and scene loading (UnityEngine)
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.Loader;
using System.Threading;

namespace UnityEngine
{
	public static partial class Host
	{
		public static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static Dictionary<string, Type> Prefabs = new Dictionary<string, Type>();
		public static Dictionary<string, Action<GameObject>> PrefabParts = new Dictionary<string, Action<GameObject>>();   // prefab path's last part -> gives its children the scripts they carry
		public static Assembly GameAssembly;
		public static string DeviceSettingsPath;

		static List<GameObject> objects = new List<GameObject>();
		static ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
		static List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
		internal static string pendingLevel;
		internal static AsyncOperation pendingLevelOp;
		[ThreadStatic] internal static GameObject constructingFor;
		[ThreadStatic] internal static bool creatingAsset, creatingPlaceholder;
		static Stopwatch clock = Stopwatch.StartNew();
		static bool sceneLoading;   // a scene's objects all exist before the first Awake

		internal static void Register(GameObject go) { objects.Add(go); }
		internal static List<GameObject> Objects() { return objects.FindAll(g => !g.destroyed); }

		internal static GameObject NewObject(string name, bool asset, bool placeholder)
		{
			bool a = creatingAsset, p = creatingPlaceholder;
			creatingAsset = asset; creatingPlaceholder = placeholder;
			try { return new GameObject(name); }
			finally { creatingAsset = a; creatingPlaceholder = p; }
		}

		// root object of a scene, with the placeholder rules
		public static GameObject Placeholder(string name, params Type[] scripts)
		{
			GameObject go = NewObject(name, false, true);
			foreach (Type t in scripts) go.AddComponent(t);
			return go;
		}

		internal static Component Construct(Type type, GameObject go)
		{
			GameObject before = constructingFor;
			constructingFor = go;
			try { return (Component)Activator.CreateInstance(type, true); }
			finally { constructingFor = before; }
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
			{
				Debug.LogError("AddComponent asking for invalid type " + type);
				return null;
			}
			Component c = Construct(type, go);
			go.components.Add(c);
			if (go.placeholder && Placeholders.IsScript(type)) Placeholders.Fill(c);
			if (!go.asset && !sceneLoading && go.activeSelf) Awaken(c);
			return c;
		}

		static void Awaken(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			if (!mb.awoken)
			{
				mb.awoken = true;
				Messages.Lifecycle(mb, "Awake");
			}
			if (!mb.destroyed && mb.enabledFlag && mb.gameObject.activeSelf) Messages.Lifecycle(mb, "OnEnable");
		}

		// objects of the subtree, parents before children
		internal static List<GameObject> Subtree(GameObject go)
		{
			List<GameObject> list = new List<GameObject>();
			AddTree(go.transform, list);
			return list;
		}
		static void AddTree(Transform t, List<GameObject> list)
		{
			list.Add(t.gameObject);
			foreach (Transform c in t.children.ToArray()) AddTree(c, list);
		}

		// applies a change of active flags, then Awake/OnEnable/OnDisable where an object's flag changed
		internal static void ChangeActivation(GameObject go, Action change)
		{
			List<GameObject> sub = Subtree(go);
			bool[] before = sub.ConvertAll(g => g.activeSelf).ToArray();
			change();
			if (go.asset || sceneLoading) return;
			for (int i = 0; i < sub.Count; i++)
			{
				GameObject g = sub[i];
				if (g.destroyed || g.activeSelf == before[i]) continue;
				if (g.activeSelf) Activated(g);
				else
				{
					foreach (Component c in g.components.ToArray())
						if (c is MonoBehaviour && ((MonoBehaviour)c).awoken && ((Behaviour)c).enabledFlag && !c.destroyed)
							Messages.Lifecycle(c, "OnDisable");
					Coroutines.StopAll(g);
				}
			}
		}
		internal static void Activated(GameObject g)
		{
			foreach (Component c in g.components.ToArray())
				if (!c.destroyed && g.activeSelf) Awaken(c);
		}

		internal static void ChangeEnabled(Behaviour b, bool value)
		{
			b.enabledFlag = value;
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || b.gameObject.asset || !b.gameObject.activeSelf) return;
			if (!mb.awoken) { if (value) Awaken(mb); return; }
			Messages.Lifecycle(mb, value ? "OnEnable" : "OnDisable");
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			toDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				List<GameObject> sub = Subtree(go);
				if (!go.asset)
				{
					foreach (GameObject g in sub)
						if (g.activeSelf)
							foreach (Component c in g.components.ToArray())
								if (c is MonoBehaviour && ((MonoBehaviour)c).awoken && ((Behaviour)c).enabledFlag)
									Messages.Lifecycle(c, "OnDisable");
					foreach (GameObject g in sub)
						foreach (Component c in g.components.ToArray())
							if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) Messages.Lifecycle(c, "OnDestroy");
				}
				foreach (GameObject g in sub)
				{
					g.destroyed = true;
					foreach (Component c in g.components) c.destroyed = true;
					Coroutines.StopAll(g);
				}
				go.transform.SetParentRaw(null);
				objects.RemoveAll(g => g.destroyed);
				return;
			}
			Component comp = obj as Component;
			if (comp != null)
			{
				if (comp is Transform) { Debug.LogError("Can't destroy Transform component of '" + comp.name + "'."); return; }
				MonoBehaviour mb = comp as MonoBehaviour;
				if (mb != null && mb.awoken)
				{
					if (mb.enabledFlag && mb.gameObject.activeSelf) Messages.Lifecycle(mb, "OnDisable");
					Messages.Lifecycle(mb, "OnDestroy");
					Coroutines.Stop(mb, c => true);
				}
				comp.destroyed = true;
				comp.gameObject.components.Remove(comp);
				return;
			}
			obj.destroyed = true;
		}

		internal static bool PathMatches(Transform t, string path, bool rooted)
		{
			string[] parts = path.Split('/');
			for (int i = parts.Length - 1; i >= 0; i--)
			{
				if (t == null || t.name != parts[i]) return false;
				t = t.parent;
			}
			return !rooted || t == null;
		}

		// a type of the assemblies loaded beside this engine (the plug-ins' UIInput, ...)
		internal static Type FindType(string name)
		{
			foreach (Assembly a in AssemblyLoadContext.GetLoadContext(typeof(Host).Assembly).Assemblies)
			{
				Type t = a.GetType(name, false);
				if (t != null) return t;
			}
			return null;
		}

		public static void Post(Action a) { posted.Enqueue(a); }

		// runs one frame of the player loop
		public static void Frame()
		{
			// Game time steps a fixed 1/30 s each frame, however long the frame really took. In
			// Unity the step follows the real frame time.
			Time.Advance(1f / 30f);
			Action a;
			while (posted.TryDequeue(out a))
			{
				try { a(); } catch (Exception e) { Debug.LogException(e); }
			}
			Input.BeginFrame();
			StartPending();
			Physics.Step();
			// Only Update, LateUpdate and OnGUI are broadcast, each once a frame. Unity also calls
			// FixedUpdate, and calls OnGUI more than once a frame.
			Broadcast("Update");
			Coroutines.Run();
			Invokes.Run();
			Broadcast("LateUpdate");
			GUI.BeginFrame();
			Broadcast("OnGUI");
			EndOfFrame();
		}

		// Start, also of the components that a Start adds, before their first Update
		static void StartPending()
		{
			for (bool again = true; again; )
			{
				again = false;
				foreach (GameObject g in Objects())
					foreach (Component c in g.components.ToArray())
					{
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb == null || mb.started || !mb.awoken || !mb.enabledFlag || mb.destroyed || !g.activeSelf) continue;
						mb.started = again = true;
						object r = Messages.Lifecycle(mb, "Start");
						if (r is System.Collections.IEnumerator) mb.StartCoroutine((System.Collections.IEnumerator)r);
					}
			}
		}

		static void Broadcast(string message)
		{
			foreach (GameObject g in Objects())
				foreach (Component c in g.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || !mb.started || !mb.enabledFlag || mb.destroyed || !g.activeSelf) continue;
					if (Messages.Has(mb.GetType(), message)) Messages.Lifecycle(mb, message);
				}
		}

		static void EndOfFrame()
		{
			List<KeyValuePair<Object, float>> due = toDestroy.FindAll(p => p.Value <= Time.time);
			toDestroy.RemoveAll(p => p.Value <= Time.time);
			// Destruction waits until after OnGUI here. Unity destroys after the Update loop but
			// before rendering, so its OnGUI no longer sees an object destroyed during Update.
			foreach (KeyValuePair<Object, float> p in due) DestroyNow(p.Key);
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				AsyncOperation op = pendingLevelOp;
				pendingLevel = null; pendingLevelOp = null;
				LoadScene(level);
				if (op != null) op.mDone = true;
			}
		}

		// destroys the scene's objects and runs the scene's builder
		public static void LoadScene(string name)
		{
			Action build;
			if (!Scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			// Every root object is destroyed, with no exception for objects that Unity's
			// DontDestroyOnLoad would keep across loads.
			foreach (GameObject g in Objects())
				if (g.transform.parent == null) DestroyNow(g);
			Application.loadedLevelName = name;
			int first = objects.Count;
			sceneLoading = true;
			try { build(); }
			finally { sceneLoading = false; }
			foreach (GameObject g in objects.GetRange(first, objects.Count - first))
				if (!g.destroyed && g.activeSelf) Activated(g);
		}

		// runs frames for that long, 30 a second at real time
		public static void Wait(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds * 30f));
			double start = clock.Elapsed.TotalSeconds;
			for (int i = 1; i <= frames; i++)
			{
				Frame();
				double sleep = start + i / 30.0 - clock.Elapsed.TotalSeconds;
				if (sleep > 0) Thread.Sleep(TimeSpan.FromSeconds(sleep));
			}
		}

		// tests: drops every object, queued work and time
		public static void Reset()
		{
			foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
			objects.Clear();
			toDestroy.Clear();
			Action a;
			while (posted.TryDequeue(out a)) { }
			pendingLevel = null; pendingLevelOp = null;
			Coroutines.running.Clear();
			Invokes.Clear();
			Time.Reset();
			Resources.Clear();
			Physics.Reset();
			GUI.Reset();
			Input.Reset();
			Application.loadedLevelName = "";
			quitting = false;
		}
	}
}
