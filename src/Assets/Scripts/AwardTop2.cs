/*
 * A leaderboard screen with three tabs: toys, gold and exchanges. Each tab method highlights its
 * own button and background, resets the other two, and passes the matching TopManager list to
 * setupList with type code 1, 2 or 3. setupList keeps only the entries of that type and builds one
 * AwardTopItem2 row for each, in a draggable NGUI panel. On the first Update the screen shows a
 * loading label and opens the toy tab. LateUpdate keeps every child draggable and the table laid
 * out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static WeltelixAPI;

public class AwardTop2 : MonoBehaviour {
	
	public GameObject toySpriteButton;
	public GameObject goldSpriteButton;
	
	public GameObject toySelectBg;
	public GameObject goldSelectBg;
	
	public GameObject exchangeSpriteButton;
	public GameObject exchangeSelectBg;
	
	List<GameObject> mAwardItems = new List<GameObject>();
	
	public GameObject mGOPanelList;
	public GameObject mGOListCamera;

	public GameObject mGOListTopLeft;
	public GameObject mGOListBottomRight;
	
	public GameObject noData;
	bool mUpdate = true;
	
	void Start() {
		AudioMgr.configSceneButtonSound();
		
		UIViewport viewport = mGOListCamera.GetComponentInChildren<UIViewport>();
		viewport.sourceCamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("Default"));
		viewport.topLeft = mGOListTopLeft.transform;
		viewport.bottomRight = mGOListBottomRight.transform;
		viewport.fullSize = 1.18f;
	}

	void Update() {
		// Runs once; toToy is the starting tab.
		if (mUpdate) {
			NGUIUtil.setLblContent(noData, "正在努力加载...");
			toToy();
			mUpdate = false;
		}
	}
	
	/// <summary>
	/// Runs every frame, so rows created by a tab switch also get UIDragPanelContents and the table
	/// is repositioned.
	/// </summary>
	void LateUpdate() {
		addDraggableContentTo(mGOPanelList);		
		NGUIUtil.repositionTable(mGOPanelList);
	}
	
	void addDraggableContentTo(GameObject go) {
		if (go != null) {
			UnityUtil.Visit(go,
				delegate(GameObject goo) {
					if (goo != null) {
						UIDragPanelContents content = goo.GetComponent<UIDragPanelContents>();
						if (content == null) {
							content = goo.AddComponent<UIDragPanelContents>();
						}
					}
					return false;
				}
			);
		}
	}
	
	void back() {
		ScenesManager2.goBack();
	}
	
	/// <summary>
	/// The selected tab uses the -2 sprite and shows its background; the other two tabs use -1
	/// sprites with their backgrounds hidden.
	/// </summary>
	void toToy() {
		toySpriteButton.SetActiveRecursively(true);
		toySelectBg.SetActiveRecursively(true);
		NGUIUtil.setSpriteContent(toySpriteButton, "lebel-wawabang-2");
		
		goldSpriteButton.SetActiveRecursively(true);
		goldSelectBg.SetActiveRecursively(false);
		NGUIUtil.setSpriteContent(goldSpriteButton, "lebel-caifubang-1");
		
		exchangeSpriteButton.SetActiveRecursively(true);
		exchangeSelectBg.SetActiveRecursively(false);
		NGUIUtil.setSpriteContent(exchangeSpriteButton, "label-duijiangbang-1");
		
		List<NewUserTop> mTopList = TopManager.getToyList();
		setupList(mTopList, 1);
	}
	
	void toGold() {
		goldSpriteButton.SetActiveRecursively(true);
		goldSelectBg.SetActiveRecursively(true);
		NGUIUtil.setSpriteContent(goldSpriteButton, "lebel-caifubang-2");
		
		toySpriteButton.SetActiveRecursively(true);
		toySelectBg.SetActiveRecursively(false);
		NGUIUtil.setSpriteContent(toySpriteButton, "lebel-wawabang-1");
		
		exchangeSpriteButton.SetActiveRecursively(true);
		exchangeSelectBg.SetActiveRecursively(false);
		NGUIUtil.setSpriteContent(exchangeSpriteButton, "label-duijiangbang-1");
		
		List<NewUserTop> mTopList = TopManager.getGoldList();
		setupList(mTopList, 2);
	}
	
	void toExchange () {
		exchangeSpriteButton.SetActiveRecursively(true);
		exchangeSelectBg.SetActiveRecursively(true);
		NGUIUtil.setSpriteContent(exchangeSpriteButton, "label-duijiangbang-2");
		
		goldSpriteButton.SetActiveRecursively(true);
		goldSelectBg.SetActiveRecursively(false);
		NGUIUtil.setSpriteContent(goldSpriteButton, "lebel-caifubang-1");
		
		toySpriteButton.SetActiveRecursively(true);
		toySelectBg.SetActiveRecursively(false);
		NGUIUtil.setSpriteContent(toySpriteButton, "lebel-wawabang-1");
		
		List<NewUserTop> mTopList = TopManager.getExchangeList();
		setupList(mTopList, 3);
	}
	
	void setupList(List<NewUserTop> list, int type) {
		// Rows from the previous tab are destroyed before the new list is built.
		destoryAllItems();
		
		// An empty or missing list hides the panel and keeps the loading text, since the list may
		// not have arrived yet.
		if(mGOPanelList == null || list == null || list.Count <= 0 || !gameObject.active) {
			mGOPanelList.SetActiveRecursively(false);
			noData.SetActiveRecursively(true);
			NGUIUtil.setLblContent(noData, "正在努力加载...");
			return ;
		}
		noData.SetActiveRecursively(false);
		mGOPanelList.SetActiveRecursively(true);
		// Puts the panel back at a fixed local position, undoing any scroll offset left by the
		// previous tab.
		mGOPanelList.transform.localPosition = new Vector3(-8.299846f, -163.7877f, 0f);
		
		// With fewer than 6 rows the vertical drag scale is 0, so the list doesn't scroll.
		if(list.Count < 6) {
			UIDraggablePanel panel = mGOPanelList.GetComponent<UIDraggablePanel>();
			panel.scale.y = 0;
		} else {
			UIDraggablePanel panel = mGOPanelList.GetComponent<UIDraggablePanel>();
			panel.scale.y = 1;
		}

		// Counts only entries that pass the filter, so ranks stay consecutive; e.g. entries of
		// type 2, 1, 1 on tab 1 give rows item_0 (rank 1) and item_1 (rank 2).
		int index = 0;
		foreach(NewUserTop top in list) {
			// Entries with a null userName or another type are skipped.
			if (top != null && top.userName != null && top.type == type) {
				GameObject topItemObject = (GameObject)Instantiate(Resources.Load("Prefab/NewUI2/AwardTopItem2"));
				AwardTopItem2 topItem = topItemObject.GetComponent<AwardTopItem2>();
				topItem.setTopItem(top);
				topItem.setIndex(index++);
				topItem.setType(type);
				topItemObject.name = "item_"+(index - 1);
				topItemObject.transform.parent = mGOPanelList.transform;
				topItemObject.transform.localPosition = new Vector3(0, 0, 0);
				topItemObject.transform.localScale = new Vector3(1, 1, 1);
				
				mAwardItems.Add(topItemObject);
			}
		}

		NGUIUtil.updateLayers(mGOPanelList, mGOPanelList.layer);
		NGUIUtil.repositionGridList(mGOPanelList);
	}
	
	public void destoryAllItems() {
		if (mAwardItems != null && mAwardItems.Count > 0) {
			foreach(GameObject ss in mAwardItems) {
				ss.transform.parent = null;
				Destroy(ss);
			}
			mAwardItems.Clear();
		}
	}
}
