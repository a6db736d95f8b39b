/*
 * Places up to three adapter views into a shelf row's ShelfItem1, ShelfItem2 and ShelfItem3 child
 * slots. setShelfRow sets the item indices, setAdapter supplies the adapter and item count and
 * re-arms all three slots, and OnUpdate then attaches each armed slot's view at most once.
 */
using UnityEngine;

/**
 * 功能描述：货架中的行视图
 **/

public class ShelfRow : ScenesBase
{
	private ShelfAdapter mAdapter;
	private int mCount;
	private int item1;
	private int item2;
	private int item3;
	
	/// <summary>
	/// Slot flags start true so the first OnUpdate fills the slots, and each is cleared after one
	/// attempt even when getView returns null.
	/// </summary>
	private bool mUpdate1 = true;
	private bool mUpdate2 = true;
	private bool mUpdate3 = true;
	
	public void setShelfRow(int t1, int t2, int t3)
	{
		item1 = t1;
		item2 = t2;
		item3 = t3;
	}
	
	public void setAdapter(ShelfAdapter adapter, int count)
	{
		mAdapter = adapter;
		mCount = count;
		mUpdate1 = true;
		mUpdate2 = true;
		mUpdate3 = true;
	}
	
	public override void OnUpdate()
	{
		// A slot whose index is not below mCount is skipped and stays armed, e.g. with count 5 and
		// item3 = 5 the third slot remains empty.
		if(mUpdate1 && item1 < mCount)
		{
			GameObject view1 = mAdapter.getView(item1);
			if(view1 != null)
			{
				GameObject parentObj = gameObject.transform.FindChild("ShelfItem1").gameObject;

				// Reparenting and then resetting the local transform puts the view exactly at the
				// slot origin with no rotation and unit scale.
				view1.transform.parent = parentObj.transform;
				view1.transform.localPosition = new Vector3(0,0,0);
				view1.transform.localRotation = new Quaternion(0,0,0,1);
				view1.transform.localScale =new Vector3(1,1,1);
				
			}
			mUpdate1 = false;
		}
		if(mUpdate2 && item2 < mCount)
		{
			GameObject view2 = mAdapter.getView(item2);
			if(view2 != null)
			{
				GameObject parentObj = gameObject.transform.FindChild("ShelfItem2").gameObject;
				view2.transform.parent = parentObj.transform;
				view2.transform.localPosition = new Vector3(0,0,0);
				view2.transform.localRotation = new Quaternion(0,0,0,1);
				view2.transform.localScale =new Vector3(1,1,1);
			}
			mUpdate2 = false;
		}
		if(mUpdate3 && item3 < mCount)
		{
			GameObject view3 = mAdapter.getView(item3);
			if(view3 != null)
			{
				GameObject obj = gameObject.transform.FindChild("ShelfItem3").gameObject;
				view3.transform.parent = obj.transform;
				view3.transform.localPosition = new Vector3(0,0,0);
				view3.transform.localRotation = new Quaternion(0,0,0,1);
				view3.transform.localScale =new Vector3(1,1,1);
			}
			mUpdate3 = false;
		}
	}
}
