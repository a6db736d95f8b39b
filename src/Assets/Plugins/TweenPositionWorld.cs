/*
 * Moves the object's world position in a straight line from where it is when Begin runs to pos.
 * Factor 0 gives the start and factor 1 gives the target.
 */
using UnityEngine;

/// <summary>
/// Tween the object's world position.
/// </summary>

[AddComponentMenu("NGUI/Tween/Position")]
public class TweenPositionWorld : UITweener
{
	public Vector3 from;
	public Vector3 to;
	
	Transform mTrans;
    public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }
	public Vector3 position { get { return cachedTransform.position; } set { cachedTransform.position = value; } }
    protected override void OnUpdate(float factor)
    {
		cachedTransform.position = from * (1f - factor) + to * factor;
    }
    /// <summary>
    /// Start the tweening operation.
    /// </summary>

    static public TweenPositionWorld Begin(GameObject go, float duration, Vector3 pos)
    {
		TweenPositionWorld comp = UITweener.Begin<TweenPositionWorld>(go, duration);
		// The start is the world position read at the moment Begin is called.
		comp.from = comp.position;
		comp.to = pos;
        return comp;
    }
}
