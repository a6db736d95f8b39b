/*
 * Virtual base adapter: getCount returns zero and getView returns null unless overridden.
 */
using UnityEngine;
/**
 * 功能描述：获得当前货架标签对应item
 **/
public class ShelfAdapter {
	private int mCount=0;
	
	public virtual int getCount()
	{
		return 0;
	}
	
	public virtual GameObject getView(int index)
	{
		return null;
	}
}
