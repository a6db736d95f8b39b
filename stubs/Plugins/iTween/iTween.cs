// Stand-in for iTween: MoveTo moves the object to the given x/y/z over `time` seconds with `easetype`,
// then sends `oncomplete` to `oncompletetarget` (the moved object when none)
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeOutCubic, easeOutExpo }

	Vector3 mFrom, mTo;
	float mTime, mElapsed;
	EaseType mEase;
	string mOnComplete;
	GameObject mCompleteTarget;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		Vector3 to = target.transform.position;
		if (args.Contains("x")) to.x = Convert.ToSingle(args["x"]);
		if (args.Contains("y")) to.y = Convert.ToSingle(args["y"]);
		if (args.Contains("z")) to.z = Convert.ToSingle(args["z"]);
		tween.mFrom = target.transform.position;
		tween.mTo = to;
		tween.mTime = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
		// Only an EaseType value is taken: a string easetype, which iTween accepts, throws here;
		// keys such as delay or islocal are ignored.
		tween.mEase = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutExpo;
		tween.mOnComplete = args["oncomplete"] as string;
		tween.mCompleteTarget = args.Contains("oncompletetarget") ? (GameObject)args["oncompletetarget"] : target;
	}

	void Update()
	{
		mElapsed += Time.deltaTime;
		float t = mTime > 0f ? Mathf.Clamp01(mElapsed / mTime) : 1f;
		float eased = mEase == EaseType.easeOutCubic ? (t - 1f) * (t - 1f) * (t - 1f) + 1f : (t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t));
		transform.position = mFrom + (mTo - mFrom) * eased;
		if (t < 1f) return;

		Destroy(this);
		if (mOnComplete != null && mCompleteTarget != null)
			mCompleteTarget.SendMessage(mOnComplete, SendMessageOptions.DontRequireReceiver);
	}
}
