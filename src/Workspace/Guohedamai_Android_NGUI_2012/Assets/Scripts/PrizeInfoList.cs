/*
 * Shows the prize list for a level. setLevelInfo must be called before Start, which requests the
 * list for that level type and number and points the list viewport's camera and corners at the
 * list bounds. When a code 0 reply arrives, the next Update builds one PrizeInfoItem per entry
 * under the table, repositions it and updates layers.
 */
using System;
using System.Collections.Generic;
using System.Net;
using UnityEngine;

public class PrizeInfoList : ScenesBase
{
	//===================通过inspect 面板赋值的成员变量===============
	public GameObject mGOInfoList;
	public GameObject mGOListLeftTop;
	public GameObject mGOListRightBottom;
	public GameObject mGOListCamera;
	
	Transform mInfoListTrans ;
	/// <summary>
	/// Caches the list transform on first access; mGOInfoList must be set by then.
	/// </summary>
	public Transform infoListTrans{
		get{
			if(mInfoListTrans == null){
				mInfoListTrans = mGOInfoList.transform;	
			}
			return mInfoListTrans;
		}
		
	}
	
	List<PrizeInfo> mPrizeInfoList;
	private int levelType;
	private int levelNum;
	
	/// <summary>
	/// Starts true, but Update also waits for a non-null list, so nothing is built until a reply
	/// has set it.
	/// </summary>
	bool mUpdate = true;
	
	public void setLevelInfo(int levelType, int levelNum)
	{
		this.levelType = levelType;
		this.levelNum = levelNum;	
	}
	
	void Start ()
	{
		WeltelixAPI.Play.getPrizeInfoList(levelType, levelNum,new RPC.Callback(
			delegate(string res, WebHeaderCollection headers) {
				if(res != null){
					ResultTemplate<List<PrizeInfo>> r = (ResultTemplate<List<PrizeInfo>>)JsonUtil.DeserializeObject<ResultTemplate<List<PrizeInfo>>>(res);
					// A missing code fails HasValue and is not taken as success.
					if(r.code.GetValueOrDefault() == 0 && r.code.HasValue){
						mPrizeInfoList = r.data;
						Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!! "+mPrizeInfoList.Count);
						// Sets the flag so the next Update builds the items, rather than building
						// them inside the callback.
						mUpdate = true;
					}
				}
			})
		);
		// Runs right after the request is started, not after its reply, so the viewport is set up
		// before any items arrive.
		UIViewport viewPort = mGOListCamera.GetComponentInChildren<UIViewport>();
			viewPort.sourceCamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("models"));
			viewPort.topLeft = mGOListLeftTop.transform;
			viewPort.bottomRight = mGOListRightBottom.transform;
	}
	
	
	void Update ()
	{
		if(mUpdate && mPrizeInfoList != null){
			setupPrizeList();
			mUpdate = false;
		}
	}
	
	void setupPrizeList()
	{
		if(mPrizeInfoList != null){
			int countNum = mPrizeInfoList.Count;
			for(int i=0; i<countNum; i++){
				PrizeInfo info = mPrizeInfoList[i];
				GameObject itemObj = Util.LoadPrefab("Prefab/NewUI/PrizeInfoItem");
				PrizeInfoItem item = itemObj.GetComponent<PrizeInfoItem>();
				// An object from the prefab without a PrizeInfoItem is left unparented at its
				// spawn position.
				if(item!=null){
					item.setPrizeInfo(info);
					Transform trans = itemObj.transform;
					trans.parent = infoListTrans;
					trans.localPosition = new Vector3(0,0,0);
					trans.localScale = new Vector3(1,1,1);
				}
			}
			// Layout and layer update run once, after all items are parented.
			NGUIUtil.repositionTable(mGOInfoList);
			NGUIUtil.updateLayers(mGOInfoList, LayerMask.NameToLayer("list"));
		}
	}
	
	public void doClose()
	{
		hideDialog();
	}
	
}
