/*
 * Sizes a background panel to fit a grid of items supplied by an AutoSizeBGAdapter, and animates
 * it between folded and expanded states. setAdapter draws the folded size at once, and the first
 * Update that has an adapter and a grid lays out the current state. showMore tweens the panel
 * open; when that tween finishes, setupGrid builds one clickable child per item. showFolder
 * destroys the children, tweens back to the base size and ends in afterHide.
 */
using UnityEngine;
using System.Collections;

/*
* 可自动适应大小的背景色
*/
public class AutoSizeBackground : MonoBehaviour
{
	
	
	public GameObject mGOBackground;//背景色
	public GameObject mGOBGInner;
	public GameObject mGOLbl;
	public GameObject mGOList;

	public bool IsFolded = false;    // suit to hide or show

	public AnimEnd mShowMoreEnd;   
	public AnimEnd mHideEnd;

	public bool autoWidth;           //is need to change the width by adapter

	public bool autoHeight = true;
	private bool mUpdate = true;
	
	private AutoSizeBGAdapter mAdapter;
	private OnItemClicked mOnItemClicked;

	public float innerBorderWidth;
	public float innerBorderHieght;

	public int mMaxPreLine;
	public float mBaseWidth;
	public float mBaseHeight;
	public float mChildWidth;        // the width of list item
	public float mChildHeight;       // the height of list item
	
	public UIGrid mUIGrid
	{
		get
		{
			if (mGOList != null)
				return mGOList.GetComponent<UIGrid>();
			else
				return null;
		}
	}
	
	public delegate void AnimEnd ();

	public delegate void OnItemClicked (GameObject go, int index);
	
	public void setOnItemClicked (OnItemClicked clicked)
	{
		mOnItemClicked = clicked;
	}
	
	public void setAdapter (AutoSizeBGAdapter adapter)
	{	
		mAdapter = adapter;
		setupBackgroundFolded();
	}
	
	void Start ()
	{
		if (mGOLbl != null)
			mGOLbl.SetActiveRecursively(false);	
	}

	void Update ()
	{   //适配不成功，所以需要延迟调用 将这里放在Update里面，让它运行一次
		// mUPdate makes this layout run only once, so calling setAdapter again later does not
		// repeat it.
		if (mUpdate && mAdapter != null && mUIGrid != null)
		{
			if (!IsFolded)
			{
				setupBackgroundNormal();        //执行此语句为显示状态
				setupGrid(mAdapter);
			}
			else
			{
				setupBackgroundFolded();      //执行此语句为隐藏状态
			}

			
			NGUIUtil.repositionGridList(mGOList);		//适配列表大小
			mUpdate = false;
		}
	
	}
	
	private void setupBackgroundFolded ()
	{
		float width = mBaseWidth;
		float hieght = mBaseHeight;
		// The background is offset left by half its width, so a panel 200 wide sits at x -100.
		NGUIUtil.setWidgetLocalPosition(mGOBackground, new Vector3(-width / 2, 0, mGOBackground.transform.localPosition.z));
		NGUIUtil.setWidgetSize(mGOBackground, width, hieght);
		// Folded means the inner panel has zero size and the outer panel has only the base size.
		NGUIUtil.setWidgetSize(mGOBGInner, 0, 0);
	}
	
	
	private void setupBackgroundNormal ()
	{
		int length = mAdapter.getLength();
		// Rounds up: 5 items at 3 per line gives (5 + 2) / 3 = 2 lines.
		int lineCount = (length + mMaxPreLine - 1) / mMaxPreLine;
	
		float width = mBaseWidth;
		float innerWidth = mBaseWidth;
		if (autoWidth)
		{
			// A single line is only as wide as its items; with two or more lines, rows are full
			// width, so 5 items of width 40 at 3 per line give 120.
			innerWidth = lineCount > 1 ? mMaxPreLine * mChildWidth : length * mChildWidth;
			width = innerWidth + mBaseWidth;
		}
	
		float innerHieght = lineCount * mChildHeight;
		float hieght = autoHeight?innerHieght + mBaseHeight : mBaseHeight;
		
		// A negative inner border grows the outer panel: with -4 the height gains 4, and the inner
		// size set below also grows by 4.
		if (innerBorderHieght < 0)
		{
			hieght -= innerBorderHieght;
		}
		
		if (innerBorderWidth < 0)
			width -= innerBorderWidth;
			
		NGUIUtil.setWidgetLocalPosition(mGOBackground, new Vector3(-width / 2, 0, mGOBackground.transform.localPosition.z));
		NGUIUtil.setWidgetSize(mGOBackground, width, hieght);
		NGUIUtil.setWidgetSize(mGOBGInner, innerWidth - innerBorderWidth, innerHieght - innerBorderHieght);
	}
	
	
	
	// 当打开上拉菜单
	private void setupGrid (System.Object go)
	{
		if (mGOLbl != null)
			mGOLbl.SetActiveRecursively(true);
		
		// The tween passes its objTag, so a callback from a tween started for an earlier adapter
		// is ignored; Update passes mAdapter directly.
		if (go == null || go != (System.Object)mAdapter)
		{
			return;
		}
		
		doSetupGrid();
		NGUIUtil.repositionGridList(mGOList);
		
		if (mShowMoreEnd != null)
		{
			mShowMoreEnd();
		}
	}
		
	private void doSetupGrid ()
	{
		
		int length = mAdapter.getLength();

		mUIGrid.maxPerLine = mMaxPreLine;
		mUIGrid.cellHeight = mChildHeight;
		mUIGrid.cellWidth = mChildWidth;

		
		Transform parent = mGOList.transform;
		for (int i = 0; i < length; i++)
		{
			
			GameObject child = mAdapter.getView(i);
			
			NGUITools.AddWidgetCollider(child);
			ItemClickListener listener = child.AddComponent<ItemClickListener>();
			child.AddComponent<UIButton>();
			UIButtonMessage buttonMessage = child.AddComponent<UIButtonMessage>();
			buttonMessage.target = child;
			buttonMessage.functionName = "OnItemClicked";
			// Each child carries its index as the listener tag, and processChildClick casts that
			// tag back to int.
			listener.tag = i;
			listener.listener = processChildClick;
			
			child.transform.localPosition = new Vector3(0, 0, 0);
			child.transform.parent = parent; //for NGUi
			child.transform.localScale = new Vector3(1, 1, 1);
			
			NGUIUtil.repositionGridList(mGOList);

		}
		
		IsFolded = false;
	
	}
			

	public void processChildClick (GameObject go, object tag)
	{
		if (mOnItemClicked != null)
		{
			mOnItemClicked(go, (int)tag);
		}
	}
	
	
	/// <summary>
	/// 展开上拉菜单
	/// </summary>
	public void showMore ()
	{
		// Broadcast sends showFolder to the scene's objects, this one included, so every
		// AutoSizeBackground folds before this one opens.
		NGUITools.Broadcast("showFolder");
		
		int length = mAdapter.getLength();
		int lineCount = (length + mMaxPreLine - 1) / mMaxPreLine;
		float width = mBaseWidth;
		float innerWidth = mBaseWidth;
		if (autoWidth)
		{
			innerWidth = lineCount > 1 ? mMaxPreLine * mChildWidth : length * mChildWidth;
			width = innerWidth + mBaseWidth;
		}
	
		float innerHieght = lineCount * mChildHeight;
		float height = autoHeight?innerHieght + mBaseHeight : mBaseHeight;
		
		if (innerBorderHieght < 0)
		{
			height -= innerBorderHieght;
		}
		
		if (innerBorderWidth < 0)
			width -= innerBorderWidth;
		
		// Uses the same sizes as setupBackgroundNormal but animates them over 0.3 seconds; only
		// the background tween reports back, calling setupGrid with mAdapter as its tag.
		TweenScale.Begin(mGOBGInner, 0.3f, new Vector3(innerWidth - innerBorderWidth, innerHieght - innerBorderHieght, mGOBGInner.transform.localScale.z));
		
		TweenScale backTween = TweenScale.Begin(mGOBackground, 0.3f, new Vector3(width, height, mGOBackground.transform.localScale.z));
		backTween.eventReceiver = gameObject;
		backTween.objTag = mAdapter;
		backTween.callWhenFinished = "setupGrid";

	
	}
	
	/// <summary>
	/// 收起上拉菜单
	/// </summary>
	public void showFolder ()
	{
		int childCount = mGOList.transform.GetChildCount();
		
		for (int i = 0; i < childCount; i++)
		{
			GameObject child = mGOList.transform.GetChild(i).gameObject;
			// Destroy takes effect at the end of the frame, so the child count and the indexes
			// stay valid through the loop.
			Object.Destroy(child);
		}
		
		IsFolded = true;

		if (mGOLbl != null)
			mGOLbl.SetActiveRecursively(false);
		
		TweenScale.Begin(mGOBGInner, 0.2f, new Vector3(0, 0, mGOBGInner.transform.localScale.z));
		TweenScale backTween = TweenScale.Begin(mGOBackground, 
			0.3f, new Vector3(mBaseWidth, mBaseHeight, mGOBackground.transform.localScale.z));
		
		backTween.eventReceiver = gameObject;
		backTween.objTag = mAdapter;
		backTween.callWhenFinished = "afterHide";
	}
	
	public void afterHide (System.Object tag)
	{
		
		if (tag == null || tag != (System.Object)mAdapter)
		{
			return;
		}
		
		System.GC.Collect();
		
		if (mHideEnd != null)
		{
			mHideEnd();
		}
		
	}
	
	private System.Collections.IEnumerator unloadRes ()
	{
		yield return Resources.UnloadUnusedAssets();
		System.GC.Collect();		
	}
	
	/// <summary>
	/// Sample adapter that gives five items, each loaded from the level list item prefab.
	/// </summary>
	public class TestAdapter : AutoSizeBGAdapter
	{
		public override int getLength ()
		{
			return 5;
		}

		public override GameObject getView (int index)
		{
			return Util.LoadPrefab("Prefab/NewUI/LevelListItem");
		}
	}
	
}


/// <summary>
/// Supplies the item count and the view for each index; doSetupGrid reparents each view under the
/// list and adds click components to it.
/// </summary>
public abstract class AutoSizeBGAdapter
{
	public abstract int getLength ();

	public abstract GameObject getView (int index);

}
