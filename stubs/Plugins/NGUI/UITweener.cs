// Stand-in for NGUI 2's UITweener (with this game's objTag): runs the tween on Update over `duration` seconds of Time,
// eased by `method`; when done it disables itself and sends callWhenFinished to eventReceiver with objTag as argument
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut }

	public Method method = Method.Linear;
	public float duration = 1f;
	public bool steeperCurves = false;
	public GameObject eventReceiver;
	public string callWhenFinished;
	public object objTag;

	float mFactor = 0f;

	void Update()
	{
		mFactor += duration > 0f ? Time.deltaTime / duration : 1f;
		bool finished = mFactor >= 1f;
		Sample(Mathf.Clamp01(mFactor));
		if (!finished) return;

		enabled = false;
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, objTag, SendMessageOptions.DontRequireReceiver);
	}

	void Sample(float val)
	{
		if (method == Method.EaseIn)
		{
			val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
			if (steeperCurves) val *= val;
		}
		else if (method == Method.EaseOut)
		{
			val = Mathf.Sin(0.5f * Mathf.PI * val);
			if (steeperCurves)
			{
				val = 1f - val;
				val = 1f - val * val;
			}
		}
		OnUpdate(val);
	}

	protected abstract void OnUpdate(float factor);

	// adds (or restarts) a tween of that type on the object
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.enabled = true;
		return comp;
	}
}
