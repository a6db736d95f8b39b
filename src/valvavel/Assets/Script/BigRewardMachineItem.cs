/*
 * Shows one level as a list entry with its title, icon, time state and winner count. Start asks
 * the server for the winner count, and Update redraws the view on the first frame and again after
 * that request succeeds. initView compares the config's start and end times with the current time
 * to set machineStatus, and registers a named counter while the machine runs. OnDestroy
 * unregisters that counter by the same name. setupLevel must run before Start, because the request
 * reads mLevel's type and num.
 */
using UnityEngine;
public class BigRewardMachineItem : MonoBehaviour {
	private const string TimeCounterPrefix = "BigRewardMachineTimeCount_";
	private Level mLevel;
	public GameObject mGOTxtrImg;
	public GameObject mGOLblTitle;
	public GameObject mGOLblRewardInfo;
	public GameObject mGOLblTimeLess;
	public GameObject mGOBtnClickTo;
	private int mPrizeInfoCount = 0;
	private LevelConfig mCfg;
	private bool mUpdate = true;

	private TimeCounter mTimeCounter;
	
	/// <summary>
	/// Stays -1 when the level, the config or either time is missing, so workingTime and OnDestroy
	/// then do nothing.
	/// </summary>
	private int machineStatus = -1;//0 运行 1 结束  2还未开始
	public void setupLevel(Level lvl)
	{
		mLevel = lvl;
	}
	public LevelConfig cfg
	{
		get
		{
			if(mCfg == null)
			{
				// Parsed once from mLevel.config and cached for later calls.
				mCfg = JsonUtil.DeserializeObject<LevelConfig>(mLevel.config);
			}
			return mCfg;
		}
	}
	void Start () {
		mTimeCounter = TimeCounter.getTimeCounter();
		getPrizeInfoCount();
		mGOBtnClickTo.SetActiveRecursively(false);
	}
	
	private void initView()
	{
		if(mLevel != null)
		{
			NGUIUtil.setLblContent(mGOLblTitle,mLevel.name);
			if(mLevel.iconUrl != null && mLevel.iconUrl.Length > 0)
			{
				ImageCache.get(gameObject,mLevel.iconUrl,(tt,tag)=>{
					if(tt != null)
					{
						NGUIUtil.setTextureContent(mGOTxtrImg,tt);
					}
				});
			}
			string timeStr = string.Empty;
			if(cfg != null && cfg.startTime.HasValue && cfg.endTime.HasValue) 
			{
				long cTime = Util.getCurrentTimeInMilliseconds();
				// For example, a start time 1000 ms after now gives status 2, and the button stays
				// hidden as Start left it.
				if(cfg.startTime.Value > cTime)
				{
					machineStatus = 2;
					timeStr = "未开始";
				}
				else if(cfg.endTime.Value < cTime)
				{
					machineStatus = 1;
					mGOBtnClickTo.SetActiveRecursively(true);
					timeStr = "已结束";
				}
				else
				{
					machineStatus = 0;
					mGOBtnClickTo.SetActiveRecursively(true);
					timeStr = "进行中 剩余" + TimeUtil.toFormatStr(cfg.endTime.Value - cTime);
					if(mTimeCounter != null)
					{
						// The name is built from the level number so that OnDestroy can rebuild
						// the same key to unregister.
						string tcName = TimeCounterPrefix + mLevel.num;
						mTimeCounter.registCounter(new TimeCounter.Counter(gameObject,tcName,2000L,-1L));
					}
				}
			}
			NGUIUtil.setLblContent(mGOLblTimeLess,timeStr);
			if(mPrizeInfoCount > 0)
			{
				if(!mGOLblRewardInfo.active)
				{
					mGOLblRewardInfo.SetActiveRecursively(true);
				}
				NGUIUtil.setLblContent(mGOLblRewardInfo,mPrizeInfoCount + "人得奖");
			}
			else
			{
				if(mGOLblRewardInfo.active)
				{
					mGOLblRewardInfo.SetActiveRecursively(false);
				}
			}
		}
	}
	void Update () {
		// mUpdate starts true for the first draw, and the server callback sets it again so the
		// view is redrawn here in Update.
		if(mUpdate == true)
		{
			initView();
			mUpdate = false;
		}
	}
	public void OnClicked()
	{
		GameObject tmpPre = Util.LoadPrefab("Prefab/NewUI/BigRewardMachineDetail");
		BigRewardMachineDetail bd = tmpPre.GetComponent<BigRewardMachineDetail>();
		if(bd != null)
		{
			bd.setLevels(mLevel,LevelManager.getUserLevel(mLevel.type.Value,mLevel.num.Value));
		}
		ScenesManager.showDialog(tmpPre);
	}
	
	void OnDestroy()
	{
		// Only status 0 registered a counter.
		if(mLevel != null && mTimeCounter != null && machineStatus == 0)
		{
			string tcName = TimeCounterPrefix + mLevel.num;
			mTimeCounter.unregistCounter(tcName);
		}
	}
	public void workingTime(long current)
	{
		if(machineStatus == 0)
		{
			NGUIUtil.setLblContent(mGOLblTimeLess,"进行中 剩余" + TimeUtil.toFormatStr(cfg.endTime.Value - current));
		}
	}
	
	public void toPrizeDetail()
	{
		GameObject tmpPre = Util.LoadPrefab("Prefab/NewUI/PrizeInfoList");
		PrizeInfoList tmpPIL = tmpPre.GetComponent<PrizeInfoList>();
		if(tmpPIL != null)
		{
			tmpPIL.setLevelInfo(mLevel.type.Value,mLevel.num.Value);
		}
		ScenesManager.showDialog(tmpPre);
	}
	
	public void getPrizeInfoCount()
	{
		WeltelixAPI.Play.getPrizeInfoListCount(mLevel.type.Value,mLevel.num.Value,new RPC.Callback((string res, System.Net.WebHeaderCollection headers)=>{
			if(res != null) {
                PrizeInfoListCountResult r = JsonUtil.DeserializeObject<PrizeInfoListCountResult>(res);
				// A non-zero code keeps the old count and triggers no redraw.
				if(r.code == 0) 
				{
					mPrizeInfoCount = r.data.count;
					mUpdate = true;
				}
			}
		}));
	}

}
