/*
 * Swaps the sprite shown on a target UISprite while the button is pressed or hovered, and restores
 * the recorded original sprite name on release, hover exit or disable. Init picks the target (the
 * first UISprite in children, otherwise this transform) and records that target's current sprite
 * name. Init runs lazily on the first press or hover, or whenever a sprite name property is set.
 */
using UnityEngine;

// Attach this script as a parent of the button's sprite label.
[AddComponentMenu("NGUI/Interaction/Button Icon")]
public class UIButtonIcon : MonoBehaviour
{
	public Transform mTweenTarget;
	
	public string mPressSprtName = null;
	public string mHoverSprtName = null;
	string mOrigSprtName = null;
	bool mStarted = false;
	bool mHighlighted = false;
	bool mInitDone = false;
	
	public string pressSprtName {
		get { return mPressSprtName; }
		// Setting a name re-runs Init, which re-reads the target's current sprite as the original.
		set { mPressSprtName = value; Init(); }
	}
	public string hoverSprtName {
		get { return mHoverSprtName; }
		set { mHoverSprtName = value; Init(); }
	}
	
	void Start ()
	{
		mStarted = true;
	}
	void OnEnable ()
	{
		if (mStarted && mHighlighted)
			OnHover(UICamera.IsHighlighted(gameObject));
	}
	void OnDisable () {
		if (mTweenTarget != null && mOrigSprtName != null) {
			NGUIUtil.setSpriteContent (mTweenTarget.gameObject, mOrigSprtName);
		}
	}
	
	void Init ()
	{
		mInitDone = true;
		if (mTweenTarget == null) {
			UISprite sptLabel = gameObject.GetComponentInChildren<UISprite>();
			if (sptLabel != null)
				mTweenTarget = sptLabel.gameObject.transform;
			else
				mTweenTarget = transform;
		}
		this.getOrigSprtName();
	}
	void getOrigSprtName() {
		if (mTweenTarget != null) {
			UISprite sptLabel = mTweenTarget.GetComponent<UISprite>();
			if (sptLabel != null) {
				mOrigSprtName = sptLabel.spriteName;
			}
		}	
	}
	void OnPress (bool isPressed)
	{
		if (enabled) {
			if (!mInitDone) Init ();
			// Skips the swap when no original was recorded, such as when the target has no
			// UISprite, so a release still has a name to restore.
			if (mPressSprtName != null && mPressSprtName.Length > 0 && mOrigSprtName != null) {
				NGUIUtil.setSpriteContent(mTweenTarget.gameObject, isPressed ? mPressSprtName : mOrigSprtName);
			}
		}
	}
	void OnHover (bool isOver)
	{
		if (enabled) {
			if (!mInitDone) Init ();
			if (mHoverSprtName != null && mHoverSprtName.Length > 0 && mOrigSprtName != null) {
				NGUIUtil.setSpriteContent(mTweenTarget.gameObject, isOver ? mHoverSprtName : mOrigSprtName);
			}
		}
	}
}
