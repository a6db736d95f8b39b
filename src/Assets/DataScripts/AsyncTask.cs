/*
 * Runs doInBackground on a worker thread and hands its result back to the Unity main thread.
 * execute stores the parameters, calls onPreExecute, then starts the thread. The thread puts a
 * FINISHED event on the synchronized queue, and Update drains that queue each frame, calling
 * onPostExecute or onCancelled on the main thread.
 */
using System.Collections;
using System;
using System.Threading;
using UnityEngine;

public abstract class AsyncTask<Params, Progress, Result>: MonoBehaviour
{
	private System.Threading.Thread mWorkThread;
	private Params[] mParams;
	
	public abstract Result doInBackground(params Params[] parameters);

	public abstract void onPostExecute(Result result);

	public abstract void onPreExecute();

	public abstract void onCancelled();

	/// <summary>
	/// The worker thread and the main thread both use this queue, hence the synchronized wrapper.
	/// </summary>
	public System.Collections.Queue mQueue = System.Collections.Queue.Synchronized( new System.Collections.Queue() );
	
	public AsyncTask() : base() {
		// The thread is created once per instance, so execute can start it only once; calling
		// Start a second time on the same Thread throws.
		mWorkThread = new System.Threading.Thread (doWork);
	}

	public enum Status {FINISHED, CANCELLED};
	
	public class WorkEvent {
		public AsyncTask<Params, Progress, Result>.Status status;
		public Result result;

		public WorkEvent(Status status) {
			this.status = status;
		}

		public WorkEvent(Status status, Result result) {
			this.status = status;
			this.result = result;
		}
	}

	private void doWork()
	{
		this.mQueue.Enqueue(new WorkEvent(Status.FINISHED, this.doInBackground(mParams)));
	}
	// Use this for initialization
	void Start () {

	}
	
	void Update () {
		while (this.mQueue.Count > 0) {
			WorkEvent ev = (WorkEvent)this.mQueue.Dequeue();
			if (ev != null) {
				switch (ev.status) {
				case Status.FINISHED:
					this.onPostExecute(ev.result);
					break;
				case Status.CANCELLED:
					this.onCancelled();
					break;
				}
			}
		}
	}
	
	public bool cancel(bool myInterruptIfRunning)
	{
		mWorkThread.Abort();
		this.mQueue.Enqueue(new WorkEvent(Status.CANCELLED));
		return true;
	}
	
	public AsyncTask<Params, Progress, Result> execute(params Params[] parameters)
	{
		mParams = parameters;
		this.onPreExecute();
		mWorkThread.Start();
		return (this);
	}
}
