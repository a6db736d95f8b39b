/*
 * Lists the user's PK fights. OnStart loads them, and OnUpdate reloads after invalidateItems sets
 * the flag. loadPKItems destroys the existing item objects, requests the fights and, on a code 0
 * reply, builds one item per fight under the grid panel. Each item's name carries a rank from
 * getListItemPrefix and the fight id. The class also sets up the shared top title and the bottom
 * button, whose click ends in findPK.
 */
using System;
using System.Collections.Generic;
using System.Net;
using UnityEngine;

public class PKList : ScenesBase
{
	//===================通过inspect 面板赋值的成员变量===============
	public GameObject mGOPanelList;
	public GameObject mGOLoading;
	
	/// <summary>
	/// Replaced by the server's list on each successful load, so it is not always the list created
	/// here.
	/// </summary>
	private List<FightInfo> mFightInfos = new List<FightInfo>();
	private User mUser;
	/// <summary>
	/// invalidateItems sets this; OnUpdate then reloads once and clears it, so several
	/// invalidations before one frame cause a single reload.
	/// </summary>
	private bool mUpdate = true;
	private int mFightLimit;
	private int mFightNum;
	/// <summary>
	/// Holds the objects created by setPKItems so destoryAllItems can remove them before the next
	/// load.
	/// </summary>
	private List<GameObject> mFightInfoItems = new List<GameObject>();
	
	public override void OnStart()
	{
		gameObject.name = "PKList";
		mUser = UserManager.getUser();
		// Requires a user with an id; reading Value of an empty id throws.
		loadPKItems(mUser.id.Value);
		
		SettingMgr.guide("choose_pk", new SettingMgr.OnGuide(delegate(string guide) {
			showToast(guide, 5L, "xiaoxiong");
		}));

		// Hides the spinner now; the request started above shows and hides it again through its
		// own callbacks.
		showLoading(false);
		mUpdate = false;
	}
	
	public override void OnUpdate()
	{
		if(mUpdate){
			loadPKItems(mUser.id.Value);
			mUpdate = false;
		}
	}
	
	//========================== 菊花旋转 ================================
	void showLoading(bool show)
	{
		if(mGOLoading != null){
			mGOLoading.SetActiveRecursively(show);
		}
	}
	
	//========================== 加载数据 ================================
	public void loadPKItems(long id)
	{
		// Old items and the cached list are cleared before the request, so a failed load leaves an
		// empty list.
		destoryAllItems();
		if(mFightInfos != null && mFightInfos.Count>0){
			mFightInfos.Clear();
		}
		// The first callback shows the spinner and the other three each hide it. The finally makes
		// sure a parse exception still hides it.
		WeltelixAPI.Play.getUserFights(id, new RPC.Callback(delegate {
			showLoading(true);
		} , delegate(string res, WebHeaderCollection headers) {
			try {
				Debug.Log("UserFightRes: "+res);
				if(res != null && res.Length > 0){
					GetUserFightsResult r = (GetUserFightsResult)JsonUtil.DeserializeObject<GetUserFightsResult>(res);
					// A missing code fails HasValue, so only an explicit 0 replaces the list.
					if(r.code.GetValueOrDefault() == 0 && r.code.HasValue){
						mFightInfos = r.data;
						mFightLimit = r.fightLimit;
						mFightNum = mFightInfos.Count;
						
						setPKItems(r.data);
					}
				}				
			}finally {
				showLoading(false);	
			}
		} ,delegate(string msg){
			showLoading(false);
		},delegate{
			showLoading(false);	
		}));
	}
	
	//========================== 设置PK列表 ================================
	public void setPKItems(List<FightInfo> infos)
	{
		// Builds nothing when the panel is missing, the list is null or empty, or this object is
		// inactive, for example when a reply arrives after the screen was hidden.
		if(mGOPanelList == null || infos == null || infos.Count<=0 || !gameObject.active){
			return ;	
		}
		
		foreach(FightInfo info in infos){
			GameObject itemObj = (GameObject)GameObject.Instantiate(Resources.Load("Textures/UI/MainMenu/PKItem"));
			PKItemMainUI pkitem = itemObj.GetComponent<PKItemMainUI>();
			if(pkitem != null){
				pkitem.setFightInfo(info);
				// For example, a fight ranked 0 with id 57 is named item_0_57; an id of 0 or less
				// is written as 9.
				itemObj.name = "item_"+getListItemPrefix(info)+"_"+(info.id<=0?9:info.id);
				pkitem.Name = itemObj.name;
				itemObj.transform.parent = mGOPanelList.transform;
				itemObj.transform.localPosition = new Vector3(0, 0, 0);
				itemObj.transform.localScale = new Vector3(1, 1, 1);
				mFightInfoItems.Add(itemObj);
			}	
		}
		
		// Runs once after every item is parented, so the layout covers all new items.
		NGUIUtil.repositionGridList(mGOPanelList);
	}
	
	private int getListItemPrefix(FightInfo info)
	{
		// Ranks: 9000 for null, 1 and 2 for the two finished statuses, then 0 for the user's turn,
		// 2 with no push date, 3 when the last push is over 20 minutes old, and 4 otherwise.
		// Finished statuses are tested first, so those fights never rank 0.
		if(info == null){
			return 9000;
		}else if(info.status == FightStatusEnum.FINISHED_ENEMY_WIN){
			return 1;
		}else if(info.status == FightStatusEnum.FINISHED_MY_LOST){
			return 2;
		}
		
		if(info.isMyTurn(mUser.id.Value)){
			return 0; //可以打贡盒
		}else if(info.lastPushDate <= 0 ){
			return 2; //发起人还没有提交
		}else if(info.lastPushDate > 0 && (Util.getCurrentTimeInMilliseconds() - info.lastPushDate > 20*60*1000)){
			return 3; //我要超时的警告
		}
		
		return 4; //等对手提交	
	}
	
	public void invalidateItems()
	{
		mUpdate = true;
	}
	
	public void destoryAllItems()
	{
		if(mFightInfoItems!=null && mFightInfoItems.Count>0){
			foreach(GameObject itemObj in  mFightInfoItems){
				// Detaching first matters because Destroy takes effect at the end of the frame; a
				// detached item is no longer counted by a reposition in the same frame.
				itemObj.transform.parent = null;
				GameObject.Destroy(itemObj);
			}
			mFightInfoItems.Clear();
		}
	}
	
	public void findPK()
	{
		GameObject objectShop = GameObject.Instantiate(Resources.Load("Prefab/NewUI/FindPK")) as GameObject;
		showDialog(objectShop);
	}
	
	//========================== 设置菜单按钮逻辑 ================================
	//设置顶部标题logo
	public override bool setupTopTitle(GameObject btn)
	{
		btn.SetActiveRecursively(true);
		NGUIUtil.setSpriteContent(btn, "pk_title");
		return true;
	}
	
	//设置下边按钮图片
	public override bool setupBtnMyToy(GameObject btn)
	{
		NGUIUtil.setSpriteContent(btn, "btn_find_pk_1");
		NGUIUtil.setClickedIcon(btn, "btn_find_pk_2");
		btn.SetActiveRecursively(true);
		btn.transform.localPosition = new Vector3(255, -77, -1);
		UIButtonMessage bm = btn.GetComponent<UIButtonMessage>();
		// The click message goes to the object four parents up, not to this object, so this screen
		// must sit at that depth under the object handling onBtnMyToyClick.
		bm.target = gameObject.transform.parent.parent.parent.parent.gameObject;
		bm.functionName = "onBtnMyToyClick";
		return true;
	}
	//设置下边按钮逻辑
	public override bool onBtnMyToyClick(GameObject btn)
	{
		Debug.Log(Time.time+" ============");
		findPK();
		return true;
	}
}
