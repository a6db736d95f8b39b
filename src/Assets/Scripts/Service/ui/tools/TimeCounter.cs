/*
 * Runs a repeating timer on one scene object that drives counters keyed by their description
 * string. Awake records the host object and starts processCounters after countDelay seconds, then
 * every countInterval seconds. Each tick sends updateUI to every counter's object, and when a
 * counter's interval has passed it calls workingTime and resets that counter's timestamps. The
 * counter table and removal queue are static, so all instances share them.
 */
using System.Collections.Generic;
using UnityEngine;

public class TimeCounter : MonoBehaviour
{
	public class Counter
	{
		/// <summary>
		/// -1 means no start time was given, so registCounter uses the current time as the first
		/// reference point.
		/// </summary>
		public long startTime = -1L;

		public GameObject go;

		public string desc;

		public long timeInterval;

		public long lastUpdateTime;

		public Counter(GameObject go, string desc, long timeInterval, long startTime = -1L)
		{
			this.go = go;
			this.desc = desc;
			this.timeInterval = timeInterval;
			this.startTime = startTime;
			lastUpdateTime = Util.getCurrentTimeInMilliseconds();
		}
	}

	public class TimeCounterBase : MonoBehaviour
	{
		/// <summary>
		/// processCounters calls this with the current time in milliseconds when the interval
		/// elapses on an active object that has this component.
		/// </summary>
		public virtual void workingTime(long current)
		{
		}
	}

	public float countDelay = 0.5f;

	public float countInterval = 1f;

	private static GameObject mGOTimeCounter = null;

	private static TimeCounter mTimeCounter = null;

	private static Queue<string> mRemoveKeyQueue = new Queue<string>();

	/// <summary>
	/// Maps each counter to the millisecond time it last fired or was registered.
	/// </summary>
	private static Dictionary<Counter, long> mTimeCounterDict = new Dictionary<Counter, long>();

	private void Awake()
	{
		mGOTimeCounter = base.gameObject;
		Begin();
	}

	public static TimeCounter getTimeCounter()
	{
		// Lazily caches the component from the object recorded in Awake, so this returns null
		// before any Awake has run.
		if (mTimeCounter == null && mGOTimeCounter != null)
		{
			mTimeCounter = mGOTimeCounter.GetComponent<TimeCounter>();
		}
		return mTimeCounter;
	}

	public void registCounter(Counter counter)
	{
		if (counter == null || counter.desc == null || counter.go == null || counter.desc.Length <= 0)
		{
			return;
		}
		// Drops pending removals for this description so that a re-registration made before the
		// next tick is not undone.
		if (mRemoveKeyQueue.Contains(counter.desc))
		{
			Queue<string> queue = new Queue<string>();
			foreach (string item in mRemoveKeyQueue)
			{
				if (!counter.desc.Equals(item))
				{
					queue.Enqueue(item);
				}
			}
			mRemoveKeyQueue = queue;
		}
		if (mTimeCounterDict != null)
		{
			foreach (Counter key in mTimeCounterDict.Keys)
			{
				// An existing description keeps its first counter and timing base; only the object
				// and interval are replaced.
				if (key != null && key.desc.Equals(counter.desc))
				{
					key.go = counter.go;
					key.timeInterval = counter.timeInterval;
					return;
				}
			}
			long currentTimeInMilliseconds = Util.getCurrentTimeInMilliseconds();
			if (counter.startTime != -1)
			{
				currentTimeInMilliseconds = counter.startTime;
			}
			mTimeCounterDict.Add(counter, currentTimeInMilliseconds);
		}
	}

	public void unregistCounter(string counterDesc)
	{
		// Only queues the description; doUnregistCounter runs at the start of the next tick,
		// before the dictionary is iterated.
		mRemoveKeyQueue.Enqueue(counterDesc);
	}

	private void doUnregistCounter(string counterDesc)
	{
		if (counterDesc != null && counterDesc.Length > 0 && mTimeCounterDict != null)
		{
			Counter counter = null;
			foreach (Counter key in mTimeCounterDict.Keys)
			{
				if (key != null && counterDesc.Equals(key.desc))
				{
					counter = key;
					break;
				}
			}
			if (counter != null)
			{
				mTimeCounterDict.Remove(counter);
			}
		}
	}

	private void Begin()
	{
		InvokeRepeating("processCounters", countDelay, countInterval);
	}

	private void Stop()
	{
		mTimeCounterDict.Clear();
		CancelInvoke("processCounters");
	}

	public void processCounters()
	{
		if (mTimeCounterDict == null || mTimeCounterDict.Count <= 0)
		{
			return;
		}
		// Because of the early return above, the queue is drained only when the dictionary is
		// non-empty.
		while (mRemoveKeyQueue.Count > 0)
		{
			doUnregistCounter(mRemoveKeyQueue.Dequeue());
		}
		long currentTimeInMilliseconds = Util.getCurrentTimeInMilliseconds();
		List<Counter> list = new List<Counter>();
		foreach (Counter key in mTimeCounterDict.Keys)
		{
			if (key == null)
			{
				continue;
			}
			key.go.SendMessage("updateUI", currentTimeInMilliseconds - key.lastUpdateTime, SendMessageOptions.DontRequireReceiver);
			// With interval 5000 and base 1000, a tick at 5900 gives 4900 and does not fire, while
			// a tick at 6000 gives 5000 and fires.
			if (currentTimeInMilliseconds - mTimeCounterDict[key] >= key.timeInterval)
			{
				if (key.go.active)
				{
					TimeCounterBase component = key.go.GetComponent<TimeCounterBase>();
					if (component == null)
					{
						key.go.SendMessage("workingTime", currentTimeInMilliseconds, SendMessageOptions.DontRequireReceiver);
					}
					else
					{
						component.workingTime(currentTimeInMilliseconds);
					}
				}
				// Due counters are rescheduled even when their object is inactive, so that
				// interval is skipped rather than held back.
				list.Add(key);
			}
		}
		if (list != null && list.Count > 0)
		{
			foreach (Counter item in list)
			{
				// Values are updated after the loop because assigning them during key enumeration
				// would invalidate the enumerator.
				item.lastUpdateTime = currentTimeInMilliseconds;
				mTimeCounterDict[item] = currentTimeInMilliseconds;
			}
			list.Clear();
		}
	}

	private void OnDestroy()
	{
		// Clears the shared static table, dropping every registered counter, and cancels the
		// repeating call.
		Stop();
	}
}
