// Stand-in for Unity's coroutine scheduler: a step a frame, honouring WaitForSeconds, WWW, AsyncOperation, nested coroutines (UnityEngine)
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class Coroutines
	{
		internal static List<Coroutine> running = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeSelf)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner };
			c.stack.Push(routine);
			running.Add(c);
			Step(c, false);
			return c;
		}

		internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine c in running)
				if (c.owner == (object)owner && which(c)) c.done = true;
		}

		internal static void StopAll(GameObject go)
		{
			foreach (Coroutine c in running)
				if (c.owner.mGameObject == go) c.done = true;
		}

		// resumes the coroutines whose wait is over
		internal static void Run()
		{
			foreach (Coroutine c in running.ToArray())
			{
				if (c.done) continue;
				if (c.steppedFrame == Time.frameCount) continue;   // yielded during this frame's Update: resumes next frame
				if (c.owner.destroyed || !c.owner.gameObject.activeSelf) { c.done = true; continue; }
				Step(c, true);
			}
			running.RemoveAll(c => c.done);
		}

		static bool Ready(Coroutine c)
		{
			object w = c.waitingFor;
			if (w is WaitForSeconds) return Time.time >= c.resumeAt;
			if (w is WWW) return ((WWW)w).isDone;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			if (w is Coroutine) return ((Coroutine)w).done;
			// Any other yielded value, null and WaitForEndOfFrame included, resumes on the next
			// frame after Update. Unity resumes a WaitForEndOfFrame at the end of the same frame.
			return true;
		}

		static void Step(Coroutine c, bool checkWait)
		{
			if (checkWait && !Ready(c)) return;
			c.waitingFor = null;
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); c.done = true; return; }
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) c.done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
				c.waitingFor = y;
				c.steppedFrame = Time.frameCount;
				if (y is WaitForSeconds) c.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
				if (y is Coroutine && ((Coroutine)y).done) continue;
				return;
			}
		}
	}

	internal static class Invokes
	{
		class Call { public MonoBehaviour owner; public string method; public float at, repeat; public bool cancelled; }
		static List<Call> calls = new List<Call>();

		internal static void Clear() { calls.Clear(); }
		internal static void Add(MonoBehaviour owner, string method, float time, float repeat)
		{
			calls.Add(new Call { owner = owner, method = method, at = Time.time + time, repeat = repeat });
		}
		internal static void Cancel(MonoBehaviour owner, string method)
		{
			foreach (Call c in calls)
				if (c.owner == (object)owner && c.method == method) c.cancelled = true;
			calls.RemoveAll(c => c.cancelled);
		}
		internal static void Run()
		{
			foreach (Call c in calls.ToArray())
			{
				if (c.cancelled || Time.time < c.at) continue;
				if (c.owner.destroyed) { c.cancelled = true; continue; }
				if (c.repeat > 0f) c.at += c.repeat; else c.cancelled = true;
				Messages.CallByName(c.owner, c.method, null, false);
			}
			calls.RemoveAll(c => c.cancelled);
		}
	}
}
