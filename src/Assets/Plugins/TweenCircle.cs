/*
 * Moves an object on a spiral into a target point. On each update a centre point is interpolated
 * from the start to mTo, and the radius is that point's distance to mTo, so the radius shrinks to
 * zero. The angle runs from mDegree to mDegree plus mAngularSpeed times duration. Begin fills
 * these fields from the object's current position.
 */
using UnityEngine;

public class TweenCircle : UITweener
{
	/// <summary>
    /// 起始点
	/// </summary>
    public Vector3 mFrom;
	
	/// <summary>
    /// 终点
	/// </summary>
    public Vector3 mTo;
	
	/// <summary>
    /// 角速度
	/// </summary>
    public float mAngularSpeed;
	
	/// <summary>
    /// 线速度
	/// </summary>
    public float mLineSpeed;
	
	/// <summary>
    /// 初始角度
	/// </summary>
    public float mDegree;

    /// <summary>
    /// 距离
    /// </summary>
    public float mDistance;

    public Vector3 v;

	Transform mTrans;

    public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

    protected override void OnUpdate(float factor)
    {
        Vector3 center = mFrom * (1f - factor) + mTo * factor;
        float r = Util.DistanceBetween(center, mTo);
        // For example, with speed 90 and duration 2 the angle turns by PI over the whole tween.
        float theta = mDegree * (1f - factor) + (mDegree + mAngularSpeed * duration) * factor;

        // Only x and y change; v.z keeps the start-minus-target z offset that Begin set.
        v.x = r * Mathf.Cos(theta);
        v.y = r * Mathf.Sin(theta);
        cachedTransform.position = v + mTo;
    }

    static public TweenCircle Begin(GameObject go, float duration, Vector3 to, float speed)
    {	
		TweenCircle comp = UITweener.Begin<TweenCircle>(go, duration);
		comp.mFrom = comp.cachedTransform.position;
		comp.mTo = to;
		// Converts degrees per second into radians per second.
		comp.mAngularSpeed=speed*Mathf.PI/180f;
		comp.v = comp.cachedTransform.position - to;
		comp.mDegree=Mathf.Atan2(comp.v.y,comp.v.x);
		float distance=Util.DistanceBetween(comp.cachedTransform.position,to);
		comp.mDistance=distance;
		comp.mLineSpeed=distance/duration;
		return comp;
    }
}
