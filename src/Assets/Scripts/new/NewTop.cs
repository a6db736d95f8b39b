/*
 * Shows a ranking list with three tab buttons. The award tab loads on the first OnUpdate, and the
 * gold tab loads TopManager's gold list. The PK tab only highlights itself and shows a toast.
 * Switching tabs destroys the previous rows before new ones are built into the grid.
 */
using UnityEngine;
using System.Collections.Generic;


public class NewTop : ScenesBase {

	public GameObject mGOPanelList;
	public GameObject goldButtonObj;
	public GameObject awardButtonObj;
	public GameObject pkButtonObj;
	private bool mUpdate = true;
	private bool mUpdateGold = true;
	private bool mUpdateAward = true;
	private bool mUpdatePK = true;	
	List<NewUserTop> mNewUserTops= new List<NewUserTop>();
	
	/// <summary>
	/// Rows created by setupTopList, kept so destoryAllItems can remove them on the next tab
	/// switch.
	/// </summary>
	private List<GameObject> mNewUserTopItems = new List<GameObject>();

	public override bool setupTopTitle(GameObject btn) {		
		NGUIUtil.setSpriteContent(btn, "new_top_title");
		btn.SetActiveRecursively(true);
		return true;
	}
	
	public override void OnStart(){
	}
	public override void OnUpdate(){
		if(mUpdate){
			loadAwardGird();
			mUpdate = false;
		}
	}
	
	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	
	}


	
	public void loadGoldGird () {		
		NGUIUtil.setSpriteContent(goldButtonObj, "btn_small_bg");	
		NGUIUtil.setSpriteContent(pkButtonObj, "kb");
		NGUIUtil.setSpriteContent(awardButtonObj, "kb");
		setupTopList(TopManager.getGoldList());		
	}
	
	public void loadAwardGird () {
		NGUIUtil.setSpriteContent(awardButtonObj, "btn_small_bg");
		NGUIUtil.setSpriteContent(pkButtonObj, "kb");
		NGUIUtil.setSpriteContent(goldButtonObj, "kb");
		setupTopList(TopManager.getExchangeList());
	}
	
	public void loadPKGird () {
		NGUIUtil.setSpriteContent(pkButtonObj, "btn_small_bg");
		NGUIUtil.setSpriteContent(awardButtonObj, "kb");
		NGUIUtil.setSpriteContent(goldButtonObj, "kb");
		ScenesManager.showToast(gameObject,"暂无PK榜",3, new Vector3(0, 0, 0), "xiaoxiong_2");		
	}
	
	private void setupTopList(List<NewUserTop> list) {
		destoryAllItems();
		// Old rows are cleared first, so an empty list or an inactive object leaves the grid
		// blank.
		if(mGOPanelList == null || list == null || list.Count<=0 || !this.gameObject.active) {
			return;
		}
       	// The rank counter counts only rows actually created, so entries skipped for a null name
       	// leave no gap in the ranks.
       	int i = 1;
		foreach(NewUserTop userTop in list) {
			if(userTop != null) {
				if (userTop.userName == null) {
					continue;
				}
				GameObject item = (GameObject)Instantiate(Resources.Load("Prefab/NewUI/NewTopItem"));
				NewTopItem newTopItem = item.GetComponent<NewTopItem>();
				newTopItem.setUserTop(userTop);
				newTopItem.setIndex(i++);
				// i has already been incremented, so i-1 is this row's rank; rank 10 gets the name
				// item_A instead of item_10.
				if(i-1 == 10){
					item.name = "item_A";
				}else{
					item.name = "item_"+(i-1);
				}
				item.transform.parent = mGOPanelList.transform;
				item.transform.localPosition = new Vector3(0, 0, 0);
				item.transform.localScale = new Vector3(1,1,1);
				mNewUserTopItems.Add(item);
			}
		}
		NGUIUtil.repositionGridList(mGOPanelList);
	}
	
	public void destoryAllItems(){
		if(mNewUserTopItems != null && mNewUserTopItems.Count > 0) {
			foreach(GameObject obj in mNewUserTopItems) {
				// Destroy takes effect at the end of the frame, so the row is detached first to
				// keep it out of the grid's next reposition.
				obj.transform.parent = null;
				Destroy(obj);
			}
			mNewUserTopItems.Clear();
		}
	}
	
	public void restoreAwardUpdate(){
		mUpdateAward = false;
		mUpdateGold =true;
		mUpdatePK = true;
	}


	public UITweener showToyAnimationRightIn(GameObject target,float time){
      	target.transform.localPosition = new Vector3(740, -20, 0);
		TweenPosition tween = TweenPosition.Begin(target, time, new Vector3(0, -20, 0));
		tween.method = UITweener.Method.EaseOut;
		tween.steeperCurves = true;
		return tween;
	}
	
}
