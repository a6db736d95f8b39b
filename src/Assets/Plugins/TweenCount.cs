/*
 * Animates a UILabel counting up from the number it shows, by mCount over the tween. On each
 * update it writes mPrefix followed by the current value.
 */
using UnityEngine;

public class TweenCount : UITweener {

	public int mFrom;	
	public int mCount;
	
	Transform mTrans;
	public string mPrefix;
    public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }
	
	public GameObject target{get{if(mTarget==null)mTarget=cachedTransform.gameObject;return mTarget;}}
	public GameObject mTarget;

    protected override void OnUpdate(float factor)
    {
        // The step is truncated: with a start of 5, a count of 10 and a factor of 0.55, the label
        // shows 10.
        NGUIUtil.setLblContent(target,((mPrefix==null?string.Empty:mPrefix) + (mFrom + (int)(mCount * factor))));
    }

    static public TweenCount Begin(GameObject go, float duration, int count, string prefix = "")
    {
        try
        {	
			if(go!=null){
				UILabel lbl=go.GetComponent<UILabel>();
				if(lbl!=null){
	                TweenCount comp = UITweener.Begin<TweenCount>(go, duration);
	                // The text is lowercased and every "x" is removed, so "x12" starts at 12. Text
	                // that is not a number throws, the exception is logged, and Begin returns
	                // null.
	                comp.mFrom = int.Parse(lbl.text.ToLower().Replace("x", string.Empty));
	                comp.mCount = count;
					comp.mPrefix=prefix;
	                return comp;
				}
			}			
        }
        catch (System.Exception e)
        {
            Debug.Log("----------------------" + e + "-----------------------");
        }
        return null;
    }
}
