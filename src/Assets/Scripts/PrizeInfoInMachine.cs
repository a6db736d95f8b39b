/*
 * Cycles prize tips on a label: each workingTime call shows the next entry and, once 120 s have
 * passed since Start, calls loadPrizeInfos.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrizeInfoInMachine : MonoBehaviour {
	
	private const string PrizeInfoListKey = "prizeInfoList";
	private const long ReloadInterval = 1000 * 120;
	
	private List<PrizeInfo> mPrizeInfoList;
	private bool running = false;
	
	private long reloadTime;
	private int index = -1;
	
	public GameObject mGOLblTips;

	// Use this for initialization
	void Start () {
		loadPrizeInfos();
		reloadTime = Util.getCurrentTimeInMilliseconds();
	}
	
	public void loadPrizeInfos()
	{
	}
	
	public void workingTime(long current){
		if(mPrizeInfoList != null && mPrizeInfoList.Count > 0)
		{
			// index starts at -1, so the first call shows entry 0; with three entries it goes 0,
			// 1, 2, 0.
			index = ++ index % mPrizeInfoList.Count;
			NGUIUtil.setLblContent(mGOLblTips, mPrizeInfoList[index].content);
		}
		if(current - reloadTime >= ReloadInterval)
		{
			loadPrizeInfos();
		}
	}

	void OnDestroy()
	{
		TimeCounter.getTimeCounter().unregistCounter(PrizeInfoListKey);
		running = false;
	}
}
