// Stand-in for Unity's Input: one touch driven by the console's `touch down|move|up X Y` (UnityEngine)
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Touch
	{
		public Vector2 position { get; internal set; }
		public Vector2 deltaPosition { get; internal set; }
		public float deltaTime { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public static class Input
	{
		static Queue<KeyValuePair<TouchPhase, Vector2>> events = new Queue<KeyValuePair<TouchPhase, Vector2>>();
		static bool touching;
		static Touch current;
		static float lastEventTime;

		internal static void Reset() { events.Clear(); touching = false; current = new Touch(); }

		// the console's touch: takes effect in the next frame, one event a frame
		internal static void Queue(TouchPhase phase, Vector2 position) { events.Enqueue(new KeyValuePair<TouchPhase, Vector2>(phase, position)); }

		internal static void BeginFrame()
		{
			if (current.phase == TouchPhase.Ended) touching = false;
			if (events.Count == 0)
			{
				if (touching) { current.phase = TouchPhase.Stationary; current.deltaPosition = Vector2.zero; }
				return;
			}
			KeyValuePair<TouchPhase, Vector2> e = events.Dequeue();
			Vector2 last = touching ? current.position : e.Value;
			current.phase = e.Key;
			current.deltaPosition = e.Value - last;
			current.position = e.Value;
			current.deltaTime = Time.time - lastEventTime;
			lastEventTime = Time.time;
			touching = true;
		}

		public static int touchCount { get { return touching ? 1 : 0; } }
		/// <summary>
		/// Any index returns the one current touch in this stub, whereas Unity throws for an index
		/// at or beyond touchCount.
		/// </summary>
		public static Touch GetTouch(int index) { return current; }
	}
}
