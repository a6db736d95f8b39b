/*
 * Shows one reward-machine level at a time in a sliding carousel. OnStart keeps only REWARD0
 * levels with status 0, sorts them by number and picks the starting index, and the next OnUpdate
 * builds that item under the list transform. The left and right buttons create the neighbouring
 * item off screen and tween both items. switchAnimEnd then destroys the old item and makes the new
 * one current. The shared title and my-toy buttons are set up through ScenesBase overrides.
 */
using UnityEngine;
using System.Collections.Generic;
public class BigRewardMachineList : ScenesBase {
	private List<Level> mLevelList = new List<Level>();
	private bool mUpdate = true;
	
	private Transform mListTrans;
	
	public GameObject mGOListMachine;
	
	public GameObject mGOBtnNextLeft;
	
	public GameObject mGOBtnNextRight;
	
	/// <summary>
	/// Caches mGOListMachine's transform on first use; every carousel item is parented under it.
	/// </summary>
	public Transform listTrans
	{
		get
		{
			if(mListTrans == null)
			{
				mListTrans = mGOListMachine.transform;
			}
			return mListTrans;
		}
	}
	[HideInInspector]
	public GameObject mGOCurrentItem;
	[HideInInspector]
	public GameObject mGONextItem;
	
	/// <summary>
	/// Index into mLevelList of the item at the centre. The navigation checks keep it between 0 and
	/// Count - 1.
	/// </summary>
	private int currentIndex = 0;
	public override void OnStart() {		
		List<Level> levelList = LevelManager.GetLevelList();
		mLevelList.Clear();
		foreach(Level l in levelList)
		{
			if(l == null || l.type != Constants.LevelType.REWARD0 || l.status != 0)
			{
				continue;
			}
			mLevelList.Add(l);
		}
		mLevelList.Sort(sortFunction);
		
		int maxLen = mLevelList.Count;
		long current = Util.getCurrentTimeInMilliseconds();
		// Picks the first level whose start is before now and whose end is after now. If none
		// qualifies, each pass overwrites currentIndex, so it ends on the last level; for example,
		// three finished levels give 2. With an empty list it stays at 0, and OnUpdate shows
		// nothing.
		for(int i=0;i<maxLen;i++)
		{
			Level l = mLevelList[i];
			
			LevelConfig lc = JsonUtil.DeserializeObject<LevelConfig>(l.config);
			if(lc.startTime != null && lc.startTime < current)
			{
				if(lc.endTime != null && lc.endTime > current)
				{
					currentIndex = i;
					break;
				}
			}
			currentIndex = i;
		}
		mUpdate = true;
	}
	/// <summary>
	/// Sorts ascending by level number; for nums 3 and 5 it returns -2, so 3 comes first. num must
	/// be non-null.
	/// </summary>
	private int sortFunction(Level l1,Level l2)
	{
		return l1.num.Value - l2.num.Value;
	}
	public override void OnUpdate () {
		if(mUpdate && mLevelList != null && mLevelList.Count > 0)
		{
			Level l = mLevelList[currentIndex];
			// Removes one leftover item, the first child, before building the current one at the
			// centre.
			if(listTrans.GetChildCount() > 0)
			{
				GameObject.Destroy(listTrans.GetChild(0).gameObject);
			}
			mGOCurrentItem = setChild(l, new Vector3(0,0,0));
			setDirectionBtnAble(true);
			
			mUpdate = false;
		}
	}
	private void printLevelDetail(Level lvl)
	{
		if(lvl != null)
		{
			Debug.Log("================================== " + lvl.toy0MidIconUrl);
			Debug.Log("================================== " + lvl.toy1MidIconUrl);
			Debug.Log("================================== " + lvl.toy2MidIconUrl);
			Debug.Log("================================== " + lvl.toy3MidIconUrl);
			Debug.Log("================================== " + lvl.toy4MidIconUrl);
			Debug.Log("================================== " + lvl.toy5MidIconUrl);
			Debug.Log("================================== " + lvl.toy6MidIconUrl);
			Debug.Log("================================== " + lvl.toy7MidIconUrl);
			Debug.Log("================================== " + lvl.toy8MidIconUrl);
		}
	}
	private GameObject setChild(Level lvl, Vector3 position)
	{
		if(lvl != null)
		{
			if(lvl.type == Constants.LevelType.REWARD0 && lvl.status==0)
			{
				GameObject tmpObj = Util.LoadPrefab("Prefab/NewUI/BigRewardMachineItem");
				BigRewardMachineItem bmi = tmpObj.GetComponent<BigRewardMachineItem>();
				if(bmi != null)
				{
					bmi.setupLevel(lvl);
				}
				tmpObj.transform.parent = listTrans;
				tmpObj.transform.localPosition = position;
				tmpObj.transform.localScale = new Vector3(1,1,1);
				return tmpObj;
			}
		}
		return null;
	}
	/// <summary>
	/// Hides the right button on the last level and the left button on the first. Passing false
	/// hides both while a slide runs, so a second click cannot start an overlapping switch.
	/// </summary>
	private void setDirectionBtnAble(bool enable)
	{
		mGOBtnNextRight.SetActiveRecursively(enable && currentIndex < mLevelList.Count -1);
		mGOBtnNextLeft.SetActiveRecursively(enable && currentIndex > 0);
	}
	public void showNextLeft()
	{
		if(currentIndex <= 0)
		{
			return;
		}
		
		// The index moves before the new item is built, so the item placed at -640 is the previous
		// level. Direction 1 then slides the current item to the right.
		Level l = mLevelList[--currentIndex];
		mGONextItem = setChild(l,new Vector3(-640,0,0));
		showSwitchAnim(1);
	}
	public void showNextRight()
	{
				
		if(currentIndex >= (mLevelList.Count -1))
		{
			return;
		}
		Level l = mLevelList[++currentIndex];
		mGONextItem = setChild(l,new Vector3(640,0,0));
		showSwitchAnim(0);
	}
	/// <summary>
	/// Direction 0 moves the current item to -640 and direction 1 moves it to +640, while the next
	/// item moves to the centre. Both tweens take 0.5 s with ease-in.
	/// </summary>
	private void showSwitchAnim(int direction)
	{
		setDirectionBtnAble(false);
		Vector3 currentTarget = new Vector3(0,0,0);
		Vector3 nextTarget = new Vector3(0,0,0);
		switch(direction)
		{
			case 0:
				currentTarget = new Vector3(-640,0,0);
				nextTarget = new Vector3(0,0,0);
			break;
			case 1:
				currentTarget = new Vector3(640,0,0);
				nextTarget = new Vector3(0,0,0);
			break;
			default:
			break;
		}
		TweenPosition tmpPos1 = TweenPosition.Begin(mGOCurrentItem,0.5f,currentTarget);
		tmpPos1.method = UITweener.Method.EaseIn;
        tmpPos1.eventReceiver = null;
        tmpPos1.callWhenFinished = null;
		
		// Only the incoming tween calls back, and it carries the outgoing item's name as objTag so
		// switchAnimEnd can match it.
		TweenPosition tmpPos = TweenPosition.Begin(mGONextItem,0.5f,nextTarget);
		tmpPos.method = UITweener.Method.EaseIn;
        tmpPos.eventReceiver = gameObject;
        tmpPos.objTag = mGOCurrentItem.name;
        tmpPos.callWhenFinished = "switchAnimEnd";
	}
	/// <summary>
	/// Ignores callbacks whose tag does not match the current item's name. Otherwise it destroys
	/// the old item, promotes the new one and re-enables the buttons.
	/// </summary>
	public void switchAnimEnd(string t)
	{
		if(!t.Equals(mGOCurrentItem.name))
		{
			return;
		}
		GameObject.Destroy(mGOCurrentItem);
		mGOCurrentItem = mGONextItem;
		setDirectionBtnAble(true);
	}
	public override bool setupTopTitle(GameObject btn) {
		NGUIUtil.setSpriteContent(btn,"big_reward_machine_title");
		btn.SetActiveRecursively(true);
		return true;
	}

	/// <summary>
	/// Moves the shared my-toy button to a fixed position and routes its click message to
	/// gotoReward on this object.
	/// </summary>
	public override bool setupBtnMyToy(GameObject btn) {
		btn.transform.localPosition = new Vector3(255,-77,-1);
		btn.SetActiveRecursively(true);
		UIButtonMessage m = btn.GetComponent<UIButtonMessage>();
		m.target = gameObject;
		m.functionName = "gotoReward";
        NGUIUtil.setSpriteContent(btn, "wodejiangpin");
        NGUIUtil.setClickedIcon(btn, "wodejiangpin2");
		return true;
	}
	
	/// <summary>
	/// Opens the level list, then sets its static filter to gold levels with finished ones shown.
	/// </summary>
	public void gotoReward()
	{
		ScenesBase.showContentWithName("Prefab/NewUI/NewStyleLevelList",false);
		NewStyleLevelList.LevelType = Constants.LevelType.GOLD;
		NewStyleLevelList.mShowFinished = true;
	}
}
