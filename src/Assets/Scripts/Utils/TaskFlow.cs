/*
 * Runs chains of steps in order. A Flow holds a list of tasks, and each task gets the previous
 * result, its own object and a Finisher it must call to move on. Every step change goes onto one
 * static synchronized queue shared by all flows. Any TaskFlow component pops one entry per
 * LateUpdate and starts it as a coroutine. Build a Flow (which adds a TaskFlow to the GameObject),
 * add tasks, then call run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TaskFlow : MonoBehaviour {
	public static bool LOG = false;

	private delegate IEnumerator Event(object result);
	private class QueueEvent {
		public System.Object result;
		public Event ent;
		public QueueEvent(System.Object r, Event e) {
			result = r;
			ent = e;
		}
	}
	/// <summary>
	/// With one TaskFlow component in the scene, a chain advances at most one queued step per
	/// frame.
	/// </summary>
	private static Queue sQueueEvent = Queue.Synchronized(new Queue());
	private void LateUpdate() {
		if (sQueueEvent.Count <= 0) {
			return;
		}

		QueueEvent qe = sQueueEvent.Dequeue() as QueueEvent;
		if (qe == null) {
			return;
		}
		StartCoroutine(qe.ent(qe.result));
	}
	
	public interface Finisher {
		IEnumerator finish(System.Object result);
		
		IEnumerator finish(System.Object result, float delay);

		IEnumerator breakout(System.Object result);
	}
	
	public class Flow {
		public delegate void OnEnd(System.Object result);
		public delegate void OnStart();
		public delegate void OnBreakout(System.Object result);
		public delegate void Run(System.Object lastResult, System.Object obj, Finisher finisher);
		
		private class FinisherImpl : Finisher {
			private Flow mFlow;
			private TaskItem mTask;
			private bool mFinished;
			private float mTimeout = -1;
			public FinisherImpl(Flow f, TaskItem t){
				mFlow = f;
				mTask = t;
			}
			public float Timeout {
				get {return mTimeout;}
				set {mTimeout =  value;}
			}
			public IEnumerator finish(System.Object result) {
				// Only the first of finish, breakout or timeout counts for a task, and later calls
				// end at once. These are IEnumerators, so nothing happens until they are
				// enumerated by StartCoroutine or Flow.call.
				if (mFinished) {
					yield break;
				}
				mFinished = true;

				sQueueEvent.Enqueue(new QueueEvent(result, mFlow.next));
			}
			public IEnumerator finish(System.Object result, float delay) {
				if (mFinished) {
					yield break;
				}
				mFinished = true;
				
				if (delay <= 0f) {
					sQueueEvent.Enqueue(new QueueEvent(result, mFlow.next));
					yield break;
				}

				// The delay only takes effect under StartCoroutine. Flow.call discards the
				// WaitForSeconds, so the next step is enqueued at once.
				yield return new WaitForSeconds(delay);
				
				sQueueEvent.Enqueue(new QueueEvent(result, mFlow.next));
			}
			public IEnumerator breakout(System.Object result) {
				if (mFinished) {
					yield break;
				}
				mFinished = true;

				sQueueEvent.Enqueue(new QueueEvent(result, mFlow.breakout));
			}
			public IEnumerator timeout(System.Object result) {
				// Before the task runs, this is queued whenever the flow timeout is above 0. If
				// the task has not finished after mTimeout seconds, the flow moves on with the
				// task's incoming result.
				if (mFinished || mTimeout <= 0) {
					yield break;
				}

				yield return new WaitForSeconds(mTimeout);

				if (mFinished) {
					yield break;
				}
				mFinished = true;

				if (LOG) {
					Debug.Log("TaskFlow:Timeout:" + mTimeout);
				}
				sQueueEvent.Enqueue(new QueueEvent(result, mFlow.next));
			}
			public TaskItem getTask() {
				return mTask;
			}
		}

		private class TaskItem {
			public System.Object obj;
			public Run run;
			public TaskItem(System.Object o, Run r) {
				obj = o;
				run = r;
			}
		}
		
		private System.Object mInitial;
		private List<FinisherImpl> mTaskList = new List<FinisherImpl>();
		private OnStart mOnStart;
		private OnEnd mOnEnd;
		private OnBreakout mOnBreak;
		private int mIndex = -1;
		private bool mRunning;
		private float mTimeout = -1;
		public float timeout {
			get {return mTimeout;}
			set {mTimeout = value;}
		}

		public Flow(GameObject go, System.Object initial, OnStart onStart = null, OnEnd onEnd = null, OnBreakout onBreak = null){
			
			if (go.GetComponent<TaskFlow>() == null) {
				go.AddComponent<TaskFlow>();
			}
			
			mInitial = initial;
			mOnStart = onStart;
			mOnEnd = onEnd;
			mOnBreak = onBreak;
		}
		
		#region public method
		public static void call(IEnumerator enumer) {
			if (enumer == null) {
				return;
			}
			while (enumer.MoveNext()) {
				
			}
		}
		
		public void add(System.Object obj, Run run) {
			// add is ignored once run has been called. mRunning is never cleared, so a Flow runs
			// only once.
			if (mRunning) {
				return;
			}
			
			if (run == null) {
				return;
			}

			mTaskList.Add( new FinisherImpl(this, new TaskItem(obj, run)) );
		}
		
		public int count() {
			return mTaskList.Count;
		}
		
		public void run() {
			if (mRunning) {
				return;
			}
			
			mRunning = true;
			sQueueEvent.Enqueue(new QueueEvent(mInitial, next));
		}
		#endregion
		
		#region private method
		private IEnumerator next(System.Object result) {
			// mIndex starts at -1. With two tasks: the first call runs task 0, task 0's finish
			// runs task 1, and task 1's finish makes mIndex 2 and calls onEnd with that result.
			// With no tasks, onStart and onEnd(initial) fire together.
			mIndex++;
			if (mIndex > mTaskList.Count) {
				yield break;
			} else if (mIndex == 0) {
				if (LOG) {
					Debug.Log ("TaskFlow:Start");
				}
				try {
					if (mOnStart != null) {
						mOnStart();
					}
				} catch (System.Exception err) {
					Debug.Log(err);
				}
			}
			if (mIndex < mTaskList.Count) {
				if (LOG) {
					Debug.Log ("TaskFlow:Task " + mIndex + " Timeout:" + mTimeout);
				}
				FinisherImpl finisher = mTaskList[mIndex];
				finisher.Timeout = mTimeout;
				TaskItem task = finisher.getTask();
				try {
					if (mTimeout > 0) {
						sQueueEvent.Enqueue(new QueueEvent(result, finisher.timeout));
					}
					// If run throws, the error is only logged and no finish is queued, so the flow
					// advances only through a timeout.
					task.run(result, task.obj, finisher);
				}catch (System.Exception err) {
					Debug.Log(err);
				}
				// finisher will wait for next call.
			}
			
			if (mIndex == mTaskList.Count) {
				if (LOG) {
					Debug.Log ("TaskFlow:End");
				}
				try {
					if (mOnEnd != null) {
						mOnEnd(result);
					}
				} catch (System.Exception err) {
					Debug.Log(err);
				}
			}
		}
		
		private IEnumerator breakout(System.Object result) {
			// Once the last task has finished, a breakout does nothing; otherwise onBreak fires
			// instead of onEnd.
			if (mIndex >= mTaskList.Count) {
				yield break;
			}
			
			mIndex = mTaskList.Count; // for next to check.
			
			if (LOG) {
				Debug.Log ("TaskFlow:Breakout");
			}
			try {
				if (mOnBreak != null) {
					mOnBreak(result);
				}
			} catch (System.Exception err) {
				Debug.Log(err);
			}
		}
		#endregion
	}
}
