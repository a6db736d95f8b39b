/*
 * Base MonoBehaviour with empty lifecycle hooks, default top-bar setup, transition tweens, and
 * static shortcuts into ScenesManager. Each setup method activates or deactivates the given object
 * and returns false. Both click handlers switch content and return true. The animation methods
 * return the UITweener from TweenPosition.Begin so callers can wait on it. The show animations
 * first place the target off-screen at x -740 or 740 and then tween it to the origin. The hide
 * animations tween from wherever the target currently is.
 */
using UnityEngine;

/// <summary>
/// <para>content和dialog脚本的基类，由ScenesMain驱动(OnStart/OnUpdate/OnLateUpdate/OnDestory)。</para>
/// 子类通过重载setupXXX设置顶栏按钮，通过重载doXXXAnimation改变切换动画。
/// 静态方法转给ScenesManager。
/// </summary>
public class ScenesBase : MonoBehaviour
{
	public virtual void OnStart()
	{
	}

	public virtual void OnUpdate()
	{
	}

	public virtual void OnLateUpdate()
	{
	}

	public virtual void OnDestory()
	{
	}

	public virtual void beforeSwitchAnimation()
	{
	}

	//顶栏按钮，默认显示帮助、首页、我的娃娃、设置
	public virtual bool setupBtnHelp(GameObject btn)
	{
		// SetActiveRecursively also changes every child, so children end up shown even if they
		// were hidden before.
		btn.SetActiveRecursively(true);
		return false;
	}

	public virtual bool setupBtnHome(GameObject btn)
	{
		btn.SetActiveRecursively(true);
		return false;
	}

	public virtual bool setupBtnMyToy(GameObject btn)
	{
		btn.SetActiveRecursively(true);
		return false;
	}

	public virtual bool setupBtnSetup(GameObject btn)
	{
		btn.SetActiveRecursively(true);
		return false;
	}

	public virtual bool setupLabelVipCount(GameObject btn)
	{
		btn.SetActiveRecursively(false);
		return false;
	}

	public virtual bool setupTopTitle(GameObject btn)
	{
		btn.SetActiveRecursively(false);
		return false;
	}

	public virtual bool setupHomeLogo(GameObject btn)
	{
		btn.SetActiveRecursively(false);
		return false;
	}

	public virtual bool setupTopBg(GameObject btn)
	{
		btn.SetActiveRecursively(true);
		return false;
	}

	public virtual bool setupTopBgBig(GameObject btn)
	{
		btn.SetActiveRecursively(false);
		return false;
	}

	//底栏(账号信息、领金币)只在首页显示
	public virtual bool setupBottom(GameObject btn, GameObject btn2)
	{
		// Both bottom objects are hidden by default; a subclass must override this to show them.
		btn.SetActiveRecursively(false);
		btn2.SetActiveRecursively(false);
		return false;
	}

	public virtual bool setupPaomadeng(GameObject btn)
	{
		btn.SetActiveRecursively(false);
		return false;
	}

	//首页按钮：回到上一个content
	public virtual bool onBtnHomeClick(GameObject btn)
	{
		// This switches to the MainChoose content and slides in the RIGHT direction.
		ScenesManager.switchContentItem(ScenesManager.ContentItems.MainChoose, ScenesManager.AnimationDirection.RIGHT);
		return true;
	}

	public virtual bool onBtnMyToyClick(GameObject btn)
	{
		// Passing false keeps the other content instead of destroying it.
		showContentWithName(ScenesManager.ContentItems.MyToyAndAward, false);
		return true;
	}

	//标题动画：隐藏时顶栏上移，显示时回到原位
	public virtual UITweener doHideTitleAnimation(GameObject top, GameObject marquee, GameObject bottom)
	{
		// With no top object nothing tweens and null is returned, so callers must handle a null
		// tweener.
		if (top == null)
		{
			return null;
		}
		if (marquee != null)
		{
			// The marquee tween is started but not returned. Both tweens last 0.5 seconds, so
			// waiting on the returned one covers both.
			TweenPosition.Begin(marquee, 0.5f, new Vector3(0, 500, 0));
		}
		return TweenPosition.Begin(top, 0.5f, new Vector3(0, 500, 0));
	}

	public virtual UITweener doShowTitleAnimation(GameObject top, GameObject marquee, GameObject bottom)
	{
		if (top == null)
		{
			return null;
		}
		if (marquee != null)
		{
			TweenPosition.Begin(marquee, 0.5f, new Vector3(0, 0, 0));
		}
		return TweenPosition.Begin(top, 0.5f, new Vector3(0, 0, 0));
	}

	//content切换动画
	public virtual UITweener doHideAnimationLeftOut(GameObject target)
	{
		// Slides 740 units to the left over one second, starting from wherever the target is.
		return TweenPosition.Begin(target, 1, new Vector3(-740, 0, 0));
	}

	public virtual UITweener doHideAnimationRightOut(GameObject target)
	{
		return TweenPosition.Begin(target, 1, new Vector3(740, 0, 0));
	}

	public virtual UITweener doShowAnimationLeftIn(GameObject target)
	{
		// Snapping the target off-screen first makes the tween start from the same place every
		// time.
		target.transform.localPosition = new Vector3(-740, 0, 0);
		return TweenPosition.Begin(target, 1, new Vector3(0, 0, 0));
	}

	public virtual UITweener doShowAnimationRightIn(GameObject target)
	{
		return doShowAnimationRightIn(target, 1);
	}

	/// <summary>
	/// This non-virtual overload lets callers choose the duration, while the virtual one fixes it
	/// at one second.
	/// </summary>
	public UITweener doShowAnimationRightIn(GameObject target, float duration)
	{
		target.transform.localPosition = new Vector3(740, 0, 0);
		return TweenPosition.Begin(target, duration, new Vector3(0, 0, 0));
	}

	//新加了子物体后，重新收集脚本
	public void rebuildScriptList()
	{
		// This only flags ScenesManager; the scripts are collected again there.
		ScenesManager.needRebuildScripts();
	}

	public static void showContentWithName(string itemName, bool destoryOthers)
	{
		// A new content always slides in the LEFT direction.
		ScenesManager.switchContentItem(itemName, ScenesManager.AnimationDirection.LEFT, destoryOthers);
	}

	//回到上一个content
	public static void hideMe()
	{
		// A null item with RIGHT returns to the previous content.
		ScenesManager.switchContentItem(null, ScenesManager.AnimationDirection.RIGHT);
	}

	public static void showDialog(GameObject go)
	{
		ScenesManager.showDialog(go);
	}

	public static void hideDialog()
	{
		// A null dialog item closes the current dialog.
		ScenesManager.switchDialogItem(null);
	}

	public static void showToast(string msg, string emotion)
	{
		ScenesManager.showToast(msg, emotion);
	}

	public static void showToast(string msg, long time, string emotion)
	{
		ScenesManager.showToast(msg, time, emotion);
	}
}
