// Stand-in for the person at the screen: the console commands (dump, click, send, type, gui, touch, collide, wait, quit) (UnityEngine)
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

namespace UnityEngine
{
	public static partial class Host
	{
		static TextWriter output = Console.Out;
		static StringBuilder capture;
		static readonly object printLock = new object();
		internal static bool quitting;

		internal static void Print(string line)
		{
			lock (printLock)
			{
				output.WriteLine(line);
				output.Flush();
				if (capture != null) capture.AppendLine(line);
			}
		}

		internal static void Quit()
		{
			if (quitting) return;
			quitting = true;
			foreach (GameObject g in Objects())
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour && Messages.Has(c.GetType(), "OnApplicationQuit")) Messages.Lifecycle(c, "OnApplicationQuit");
			PlayerPrefs.Save();
		}

		public static string Execute(string line)
		{
			lock (printLock) capture = new StringBuilder();
			try { Run(line.Trim()); }
			catch (Exception e) { Print("[console] " + e.Message); }
			lock (printLock)
			{
				string s = capture.ToString();
				capture = null;
				return s;
			}
		}

		static void Run(string line)
		{
			if (line.Length == 0) return;
			string[] w = Words(line, 2);
			switch (w[0])
			{
				case "dump": Dump(); break;
				case "click":
				{
					GameObject go = Target(Words(line, 2)[1]);
					if (go == null) return;
					// Only OnPress and OnClick reach the object; NGUI's UICamera also sends
					// OnSelect to a newly pressed object.
					Messages.Deliver(go, "OnPress", true, true);
					Messages.Deliver(go, "OnPress", false, true);
					bool got = Messages.Deliver(go, "OnClick", null, false);
					Print("clicked " + PathOf(go) + (got ? "" : " (nothing there answers OnClick)"));
					break;
				}
				case "send":
				{
					string[] a = Words(line, 4);
					GameObject go = Target(a[1]);
					if (go == null) return;
					bool got = a[3] == null ? Messages.Deliver(go, a[2], null, false) : Messages.Deliver(go, a[2], a[3], true);
					string[] xy = a[3] != null ? a[3].Split(',') : null;
					if (!got && xy != null && xy.Length == 2)   // a drag's delta "x,y" (NGUI's OnDrag(Vector2))
						got = Messages.Deliver(go, a[2], new Vector2(float.Parse(xy[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(xy[1], System.Globalization.CultureInfo.InvariantCulture)), true);
					Print("sent " + a[2] + (a[3] == null ? "" : "(" + a[3] + ")") + " to " + PathOf(go) + (got ? "" : " (no receiver)"));
					break;
				}
				case "type":
				{
					string[] a = Words(line, 3);
					GameObject go = Target(a[1]);
					if (go == null) return;
					Type input = FindType("UIInput");
					Component c = input != null ? go.GetComponent(input) : null;
					if (c == null) { Print("no UIInput on " + PathOf(go)); return; }
					Widgets.Set(c, "text", a[2] ?? "");
					Print("typed \"" + a[2] + "\" into " + PathOf(go));
					break;
				}
				case "gui":
					GUI.Press(Words(line, 2)[1] ?? "");
					Print("gui: pressing \"" + Words(line, 2)[1] + "\" when next drawn");
					break;
				case "touch":
				{
					string[] a = Words(line, 4);
					TouchPhase phase = a[1] == "down" ? TouchPhase.Began : a[1] == "move" ? TouchPhase.Moved : TouchPhase.Ended;
					Input.Queue(phase, new Vector2(float.Parse(a[2]), float.Parse(a[3])));
					Print("touch " + a[1] + " at " + a[2] + "," + a[3]);
					break;
				}
				case "collide":
				{
					string[] a = Words(line, 3);
					GameObject g1 = Target(a[1]), g2 = g1 != null ? Target(a[2]) : null;
					if (g2 == null) return;
					Collider c1 = g1.collider, c2 = g2.collider;
					if (c1 == null || c2 == null) { Print("no collider on " + PathOf(c1 == null ? g1 : g2)); return; }
					Print(Collide(c1, c2) ? "collided " + PathOf(g1) + " with " + PathOf(g2) : "collision of " + PathOf(g1) + " and " + PathOf(g2) + " is ignored");
					break;
				}
				case "wait":
				{
					float s = float.Parse(Words(line, 2)[1], System.Globalization.CultureInfo.InvariantCulture);
					Wait(s);
					Print("waited " + s + "s (time " + Time.time.ToString("F2") + ")");
					break;
				}
				case "quit": Quit(); Print("quit"); break;
				default: Print("unknown command: " + w[0] + " (dump, click, send, type, gui, touch, collide, wait, quit)"); break;
			}
		}

		// a contact between two colliders, unless Physics.IgnoreCollision says otherwise
		public static bool Collide(Collider a, Collider b)
		{
			if (Physics.Ignored(a, b)) return false;
			Physics.Collide(a, b);
			return true;
		}

		// the first n-1 words (a word in double quotes may hold spaces), then the rest of the line; null where missing
		static string[] Words(string line, int n)
		{
			string[] w = new string[n];
			int i = 0;
			for (int k = 0; k < n; k++)
			{
				while (i < line.Length && line[i] == ' ') i++;
				if (i >= line.Length) break;
				if (k == n - 1) { w[k] = Unquote(line.Substring(i)); break; }
				int end;
				if (line[i] == '"') { end = line.IndexOf('"', i + 1); if (end < 0) end = line.Length; w[k] = line.Substring(i + 1, end - i - 1); i = end + 1; }
				else { end = line.IndexOf(' ', i); if (end < 0) end = line.Length; w[k] = line.Substring(i, end - i); i = end; }
			}
			return w;
		}
		static string Unquote(string s) { return s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"' ? s.Substring(1, s.Length - 2) : s; }

		static GameObject Target(string name)
		{
			GameObject go = name == null ? null : GameObject.Find(name);
			if (go == null) Print("no active object " + name);
			return go;
		}

		static string PathOf(GameObject go)
		{
			string p = go.name;
			for (Transform t = go.transform.parent; t != null; t = t.parent) p = t.name + "/" + p;
			return p;
		}

		static void Dump()
		{
			foreach (GameObject g in Objects())
				if (g.transform.parent == null) DumpTree(g.transform, "");
			foreach (string d in GUI.LastFrame()) Print("imgui " + d);
		}
		// active objects (Unity 3: each by its own flag); an inactive one only as the way to an active child below it
		static void DumpTree(Transform t, string indent)
		{
			GameObject g = t.gameObject;
			if (!g.activeSelf)
			{
				if (!HasActive(t)) return;
				Print(indent + g.name + " (inactive)");
				foreach (Transform c in t.children) if (!c.destroyed) DumpTree(c, indent + "  ");
				return;
			}
			List<string> names = new List<string>();
			StringBuilder state = new StringBuilder();
			foreach (Component c in g.components)
			{
				if (c is Transform || c.destroyed) continue;
				names.Add(c is Behaviour && !((Behaviour)c).enabled ? c.GetType().Name + "(off)" : c.GetType().Name);
				Widgets.Describe(c, state);
			}
			Print(indent + g.name + (names.Count > 0 ? " [" + string.Join(", ", names) + "]" : "") + state);
			foreach (Transform c in t.children)
				if (!c.destroyed) DumpTree(c, indent + "  ");
		}
		static bool HasActive(Transform t)
		{
			foreach (Transform c in t.children)
				if (!c.destroyed && (c.gameObject.activeSelf || HasActive(c))) return true;
			return false;
		}

		public static void RunConsole(TextReader input, TextWriter output)
		{
			Host.output = output;
			BlockingCollection<string> lines = new BlockingCollection<string>();
			Thread reader = new Thread(() =>
			{
				string l;
				while ((l = input.ReadLine()) != null) lines.Add(l);
				lines.CompleteAdding();
			});
			reader.IsBackground = true;
			reader.Start();
			Stopwatch pace = Stopwatch.StartNew();
			long frames = 0;
			while (!quitting)
			{
				Frame();
				frames++;
				// until the next frame is due: a command, if one comes
				string line;
				double sleep = Math.Max(0, frames / 30.0 - pace.Elapsed.TotalSeconds);
				if (lines.TryTake(out line, TimeSpan.FromSeconds(sleep))) { Execute(line); pace.Restart(); frames = 0; }
				else if (lines.IsCompleted) Quit();
			}
		}
	}
}
