/*
 * Shows the player's toys in the map panel one page at a time, using a half-open window
 * [leftIndex, rightIndex) whose size is currentIndex. Start loads the toys and may open a guide
 * dialog. The first Update that finds a non-empty list builds the first page, and only once.
 * toLeft and toRight move the window, rebuild the page through setChild and swap the arrow
 * sprites. subList copies the window, cut off at the end of the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AwardToyMap2 : MonoBehaviour
{
	public GameObject mGOMapPanel;//地图窗口
	public GameObject mGOCurrentItem;//当前地图
	public GameObject mGONextItem;//下一个地图
	public GameObject mGOLeftButton;//左按钮
	public GameObject mGORightButton;//右按钮

	private List<Toy> mUserToys;//玩家玩具图
	private int leftIndex;
	/// <summary>
	/// Cleared only after a non-empty list has been drawn, so an empty list is checked again on
	/// every frame.
	/// </summary>
	private bool mUpdate = true;//是否更新
	private bool mLeftRight = true;//true 左下一个地图，false 右下一个地图
	/// <summary>
	/// currentIndex never changes and is the page size; rightIndex is the exclusive end of the
	/// window.
	/// </summary>
	private int currentIndex = 16;//每页16个玩具图
	private int rightIndex = 16;//每页16个玩具图

	private void Start ()
	{
		AudioMgr.configSceneButtonSound();
		mUserToys = AwardManager.getUserToys ();
		showNewGuide();
	}
	
	private void Update ()
	{
		if(mUpdate && mUserToys != null && mUserToys.Count > 0){
			initUi();
			mUpdate = false;
		}
	}

	private void initUi(){
		List<Toy> tempToyList = subList(mUserToys,leftIndex, rightIndex);
		mGOCurrentItem = setChild(tempToyList,new Vector3(0,0,0));
	}

	private GameObject setChild(List<Toy> userToys,Vector3 position){
		Transform trans = mGOMapPanel.transform.FindChild ("AwardToyMapItem");
		if (trans != null) {
			GameObject.Destroy(trans.gameObject);
		}
        GameObject go = Util.LoadPrefab("Prefab/NewUI2/AwardToyMapItem22");
		AwardToyMapItem2 child = go.GetComponent<AwardToyMapItem2> ();
		if (child != null) {
			child.setUserToys(userToys);
		}
		go.name = "AwardToyMapItem";
		go.transform.parent = mGOMapPanel.transform;
		go.transform.localPosition = position;
		go.transform.localScale = new Vector3 (1, 1, 1);
		return go;
	}

	private void toLeft(){
		// On the first page there is nowhere to go, so only the arrow sprites change.
		if (leftIndex == 0 && rightIndex == currentIndex) {
			NGUIUtil.setSpriteContent(mGOLeftButton,"jiantouzuoyou-02");
			NGUIUtil.setSpriteContent(mGORightButton,"jiantouzuoyou-03");
		} else if(rightIndex == mUserToys.Count){
			rightIndex = leftIndex;
			leftIndex = rightIndex - currentIndex;
			List<Toy> tempToyList = subList(mUserToys,leftIndex, rightIndex);
			mGONextItem = setChild(tempToyList,new Vector3(0,0,0));
			NGUIUtil.setSpriteContent(mGOLeftButton,"jiantouzuoyou-01");
			NGUIUtil.setSpriteContent(mGORightButton,"jiantouzuoyou-03");
		} else{
			leftIndex = leftIndex - currentIndex;
			rightIndex = rightIndex - currentIndex;
			List<Toy> tempToyList = subList(mUserToys,leftIndex, rightIndex);
			mGONextItem = setChild(tempToyList,new Vector3(0,0,0));
			NGUIUtil.setSpriteContent(mGOLeftButton,"jiantouzuoyou-01");
			NGUIUtil.setSpriteContent(mGORightButton,"jiantouzuoyou-03");
		}
	}

	private void toRight(){
		// Moves from the first page to [16,32), but only if there are more than 16 toys.
		if (leftIndex == 0 && rightIndex == currentIndex && mUserToys.Count > rightIndex) {
			leftIndex = rightIndex;
			rightIndex = rightIndex + currentIndex;
			List<Toy> tempToyList = subList(mUserToys,leftIndex, rightIndex);
			mGONextItem = setChild(tempToyList,new Vector3(0,0,0));
			NGUIUtil.setSpriteContent(mGOLeftButton,"jiantouzuoyou-01");
			NGUIUtil.setSpriteContent(mGORightButton,"jiantouzuoyou-03");
		} else if(mUserToys.Count > rightIndex + currentIndex){
			leftIndex = rightIndex;
			rightIndex = rightIndex + currentIndex;
			List<Toy> tempToyList = subList(mUserToys,leftIndex, rightIndex);
			mGONextItem = setChild(tempToyList,new Vector3(0,0,0));
			NGUIUtil.setSpriteContent(mGOLeftButton,"jiantouzuoyou-01");
			NGUIUtil.setSpriteContent(mGORightButton,"jiantouzuoyou-03");
		} else if (rightIndex >= mUserToys.Count){   // the last page: stays
			NGUIUtil.setSpriteContent(mGOLeftButton,"jiantouzuoyou-01");
			NGUIUtil.setSpriteContent(mGORightButton,"jiantouzuoyou-04");
		} else {
			leftIndex = rightIndex;
			rightIndex = mUserToys.Count;
			List<Toy> tempToyList = subList(mUserToys,leftIndex, rightIndex);
			mGONextItem = setChild(tempToyList,new Vector3(0,0,0));
			NGUIUtil.setSpriteContent(mGOLeftButton,"jiantouzuoyou-01");
			NGUIUtil.setSpriteContent(mGORightButton,"jiantouzuoyou-04");
		}
	}

	/// <summary>
	/// 列表截取
	/// </summary>
	/// <returns>The list.</returns>
	/// <param name="list">需要截取的列表.</param>
	/// <param name="start">Start.</param>
	/// <param name="count">截取结束位置（不含）</param>
	public static List<Toy> subList(List<Toy> list,int start,int count){
		List<Toy> toys = new List<Toy>();
		for (int h = start; h < count && h < list.Count; h++) {
			toys.Add(list[h]);
		}
		return toys;
	}

	private void back(){
		ScenesManager2.goBack ();
	}

	public void showNewGuide()
	{
		// The guide prefab opens only when NewGuide2.shouldShow allows it and the prefab loads.
		if (NewGuide2.shouldShow("AwardMapToy", "AwardMapToy1")) {
			GameObject go = Util.LoadPrefab ("Prefab/NewGuide2/AwardMapToyGuide2");
			if (go != null) {
				ScenesManager2.showDialog (go,false);
			}
		}
	}
}
