/*
 * Shows the exchange awards held by AwardManager as a scrollable list of AwardItem2 prefabs, or an
 * empty-state object when there are none. Start fetches the list and sets up the list camera's
 * viewport. The first Update with a fetched list builds the items once, OnEnable rebuilds them,
 * and doRefresh fetches again before rebuilding. Every build first destroys the items tracked in
 * mAwardItems. toyMap asks the server for the user's toy map and opens the toy map panel when the
 * reply has code 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static WeltelixAPI;

public class AwardMySelf2 : MonoBehaviour {
	
	/// <summary>
	/// Stays null until Start fetches it, so Update waits for it before building the list.
	/// </summary>
	List<GoodItem> mExchangeAwards;
	
	List<GameObject> mAwardItems = new List<GameObject>();
	
	public GameObject mGOPanelList;
	public GameObject mGOListCamera;
	
	public GameObject mGOListTopLeft;
	public GameObject mGOListBottomRight;
	
	public GameObject noAward;

	bool mUpdate = true;
	/// <summary>
	/// True while no toy map request is pending, so repeated taps cannot start a second request.
	/// </summary>
	bool mMapToy = true;
	
	void Start() {
		AudioMgr.configSceneButtonSound();

		mExchangeAwards = AwardManager.getExchangeAwards();

		UIViewport viewport = mGOListCamera.GetComponentInChildren<UIViewport>();
		viewport.sourceCamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("Default"));
		viewport.topLeft = mGOListTopLeft.transform;
		viewport.bottomRight = mGOListBottomRight.transform;
		viewport.fullSize = 1.18f;
	}
	
	void Update() {
		if (mUpdate && mExchangeAwards != null) {
			initUi();
			mUpdate = false;
		}
	}
	
	/// <summary>
	/// Runs every frame, so items created since the last frame also get a UIDragPanelContents
	/// component and can drag the panel.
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
	
	void initUi() {
		Debug.Log("AwardMySelf2 initUi");
		setupList(mExchangeAwards);
	}
	
	/// <summary>
	/// In Unity, OnEnable runs before Start, so on first enable the list is still null and only the
	/// empty-state object is shown.
	/// </summary>
	void OnEnable() {
		setupList(mExchangeAwards);
	}
	
	void back() {
		ScenesManager2.goBack();
	}
	
	void toyMap() {
		if(mMapToy) {
			mMapToy = false;
			
			Loading2.show();
			WeltelixAPI.Award.loadUserToyMap(new RPC.Callback(
				null,
				delegate(string res, System.Net.WebHeaderCollection headers) {
					Debug.Log("AwardMySelf2 toyMap:"+res);
					// Cleared on both success and error so the button works again either way.
					mMapToy = true;
					Loading2.dismiss();
					if(res != null && res.Length > 0) {
						ResultTemplate<List<Toy>> temp = JsonUtil.DeserializeObject<ResultTemplate<List<Toy>>>(res);
						if(temp != null) {
							if (temp.code == 0) {
								AwardManager.setUserToyList(temp.data);
								ScenesManager2.showPanel("Prefab/NewUI2/AwardToyMap");
							}
						}
					}
				},
				delegate(string msg) {
					mMapToy = true;
					Loading2.dismiss();
				}, null)
			);
		}
	}
	
	void setupList(List<GoodItem> list) {
		destoryAllItems();
		
		if(mGOPanelList == null || list == null || list.Count <= 0 || !gameObject.active) {
			noAward.SetActiveRecursively(true);
			return ;
		}
		noAward.SetActiveRecursively(false);
		
		// With 4 items scale.y becomes 0, which stops vertical dragging in NGUI, and with 5 or
		// more it becomes 1.
		if(list.Count < 5) {
			UIDraggablePanel panel = mGOPanelList.GetComponent<UIDraggablePanel>();
			panel.scale.y = 0;
		} else {
			UIDraggablePanel panel = mGOPanelList.GetComponent<UIDraggablePanel>();
			panel.scale.y = 1;
		}

		foreach(GoodItem goodItem in list) {
			if (goodItem != null) {
				GameObject awardItemObject = (GameObject)Instantiate(Resources.Load("Prefab/NewUI2/AwardItem2"));
				AwardItem2 awardItem = awardItemObject.GetComponent<AwardItem2>();
				awardItem.setGoodItem(goodItem);
				awardItem.setTarget(gameObject);
				// A later applyDate gives a smaller number, e.g. an applyDate of 100 gives
				// item_9223372036854775707.
				awardItemObject.name = "item_"+(long.MaxValue - goodItem.applyDate);
				awardItemObject.transform.parent = mGOPanelList.transform;
				awardItemObject.transform.localPosition = new Vector3(0, 0, 0);
				awardItemObject.transform.localScale = new Vector3(1, 1, 1);
				
				mAwardItems.Add(awardItemObject);
			}
		}

		NGUIUtil.updateLayers(mGOPanelList, mGOPanelList.layer);
		NGUIUtil.repositionGridList(mGOPanelList);
	}
	
	public void destoryAllItems() {
		if (mAwardItems != null && mAwardItems.Count > 0) {
			foreach(GameObject ss in mAwardItems) {
				// Destroy only takes effect at the end of the frame, so detaching first keeps the
				// dying item out of this frame's repositioning.
				ss.transform.parent = null;
				Destroy(ss);
			}
			mAwardItems.Clear();
		}
	}
	
	public void doRefresh() {
		mExchangeAwards = AwardManager.getExchangeAwards();
		if(mExchangeAwards != null) {
			initUi();
		}
	}
}
