/*
 * Builds a shelf from row prefabs, three adapter items per row, stacked one below the other under
 * this object. The setters configure the adapter, row spacing, top offset and prefab path. The
 * next OnUpdate then builds the rows once and clears mUpdate. A second or later setAdapter call
 * makes OnUpdate destroy the rows from earlier passes before it builds new ones.
 */
using UnityEngine;

/**
 * 功能描述：货架视图
 **/
public class ShelfGrid : ScenesBase
{
	public	 const string Shelf_ROW="Prefab/NewUI/ShelfRow";
	/// <summary>
	/// Used as the Resources path of the row prefab; when null, Shelf_ROW is loaded.
	/// </summary>
	private  string mShelfName=null; //gameobject's name
	
	private float mHeight = -200;
	private float mTopHeight=0f; //第一行距离顶部的高度
	
	private ShelfAdapter mAdapter = null;
	private bool mUpdate = true;
	
	private float heightRow=0f;
	
	private int mCount=0;
	private int mCounter=0;
	private int romCount=0;
	
	/// <summary>
	/// Index of the next old row to destroy; after a refresh it equals the number of rows removed
	/// so far.
	/// </summary>
	private int mStat=0;
	
	public void setAdapter(ShelfAdapter adapter)
	{
		mAdapter = adapter;
		mCount=mAdapter.getCount();
		mUpdate = true;
		mCounter++;
	}
	
	public void setTop(float height){
		mTopHeight=height;
	}
	
	public void setHeight(float height){
		mHeight=height;
	}
	
	public void setShelfName(string shelfName){
		mShelfName=shelfName;
	}
	
	public override void OnUpdate()
	{
		if(mAdapter!=null && mUpdate){
			
			if(mCounter>=2)
			{	
				//当刷新的时候对之前的gameObject对象进行销毁
				while(mStat<=(romCount-1)){
					GameObject shelfRow=gameObject.transform.FindChild("ShelfRow"+mStat).gameObject;
					Destroy(shelfRow); //销毁
					mStat++;
				}
			}
			// Padding to seven items gives at least three rows (i = 0, 3, 6), each holding slots
			// i, i+1 and i+2.
			if(mCount<7){
				mCount=7;
			}
			for (int i=0; i<mCount; i++)
			{
				if(i%3==0)
				{
					GameObject shelfRow = null;
					
					if(mShelfName==null) //为空
					{
						shelfRow = Instantiate(Resources.Load(Shelf_ROW)) as GameObject;
					}
					else
					{
						shelfRow=Instantiate(Resources.Load(mShelfName)) as GameObject;
					}
					
					shelfRow.name="ShelfRow"+(romCount++);
					
					ShelfRow scShelfRow = shelfRow.GetComponent<ShelfRow>();
					if(scShelfRow != null)
					{
						heightRow+=mHeight;
						
						shelfRow.transform.parent = gameObject.transform;
						if(mTopHeight!=0){
							// heightRow keeps growing across refreshes, so the rows already
							// removed are subtracted. With mHeight -200, a first pass leaves
							// heightRow at -600 and sets mStat to 3; the next first row then gets
							// -800 - (-600) = -200, the same spot as before.
							if(mStat!=0){
								//计算出正确位置
								float _heightTime=mHeight*mStat;
								float _heightRow=heightRow-_heightTime+mTopHeight;
								shelfRow.transform.localPosition = new Vector3(0, _heightRow,0);
							}else{
								shelfRow.transform.localPosition = new Vector3(0, heightRow+mTopHeight,0);
							}
						}else{
							if(mStat!=0){
								float heightInt=mHeight*mStat;
								float _heightRow=heightRow-heightInt+mTopHeight;
								shelfRow.transform.localPosition = new Vector3(0, _heightRow,0);
							}else{
								shelfRow.transform.localPosition = new Vector3(0, heightRow,0);
							}
						}
						
						shelfRow.transform.localRotation = new Quaternion(0,0,0,1);
						shelfRow.transform.localScale = new Vector3(1,1,1);
						
						scShelfRow.setShelfRow(i, i + 1, i + 2);
						scShelfRow.setAdapter(mAdapter, mAdapter.getCount());
						scShelfRow.OnUpdate();
					}
				}
			}
			rebuildScriptList();
			mUpdate = false;
		}
	}
	
	public void Clear(){
		
	}
}
