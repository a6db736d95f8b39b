/*
 * Drives the start screen. It logs in through LoginControl, stores the returned server constants
 * and player info, checks which downloadable assets changed, and then opens either the main page
 * or the new-player guide. OnLoginSuccess and OnLoginFailed share the mIsLogining, mHasPressStart
 * and mRetryLoginCount state, and a failure retries with a device-id login. Update schedules a
 * rotating award icon and checks the guide once per enable. The login-award helpers fetch login
 * statistics when none are cached, then show the award dialog or continue to the main page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = System.Random;

// 开始界面
public class StartPage : MonoBehaviour
{
	/// <summary>
	/// Carries the account id and binding type that doThirdPlatformLogin passes to
	/// LoginControl.login.
	/// </summary>
	public class LoginParam {
		public string uid;
		public int type;
	}

	public GameObject mGOSprtBtnOption;
	public GameObject mGOSprtBtnRank;
	public GameObject mGOSprtBtnStart;
	public GameObject mGOSprtAward;
	public GameObject mGOBtnUCCenter;
	private bool mIsLoginSuccess;
	private bool mIsLogining;
	private bool mHasPressStart;
	private bool mIsLoginFailure;
	/// <summary>
	/// When true, the next Update that finds showoff awards schedules one icon change; the image
	/// callback sets it back, which keeps the rotation going.
	/// </summary>
	private bool mIsShowoffAward = true;
	private int mRetryLoginCount;
	
	/// <summary>
	/// One-shot flag for the guide check in Update; OnEnable sets it again, so the check repeats
	/// each time the page is enabled.
	/// </summary>
	private bool mUpdate = true;
	private bool mLoginUpdate = true;
	public static bool mLoginAward = true;

	private void Start()
	{
		AudioMgr.configSceneButtonSound();
		Platform.App.checkUpdate();
		gameObject.name = "StartPage";
	}

	private void Awake()
	{

	}

	private void Update()
	{
		if (mIsShowoffAward && AwardManager.getShowoffAwards() != null) {
			mIsShowoffAward = false;
			// With the 4 second delay, the icon changes about every four seconds plus the image
			// download time, because the flag is only set back once the texture arrives.
			StartCoroutine (updateShowoffYield(4.0f));
		}
		
		if (mUpdate) {
			if (NewGuide2.shouldShow("StartPage", "StartPage1") || NewGuide2.shouldShow("StartPage", "StartPage2")) {
				showNewGuide ();
			} 
			mUpdate = false;
		}
		
		if (mLoginUpdate) {
			mLoginUpdate = false;
		}
	}

	void OnEnable()
	{
		mIsShowoffAward = true;
		mUpdate = true;
	}
	
	public void doThirdPlatformLogin(LoginParam param)
	{
		if (param == null) 
		{
			return;
		}

		LoginControl.login(param.uid, string.Empty, param.type, OnLoginStart, OnLoginSuccess, OnLoginFailed);
	}
	
	private void doLogin(int type)
	{
		// Used only for retries: the device id serves as the uid and no start callback is passed,
		// so mHasPressStart keeps whatever value the first attempt left.
		LoginControl.login(Platform.App.getDeviceId(), string.Empty, type, null, OnLoginSuccess, OnLoginFailed);
	}
	
	public void OnLoginStart()
	{
		mIsLogining = true;
		mHasPressStart = true;
		Loading2.show();
	}

	public void OnLoginSuccess(LoginResult loginResult, String token)
	{

		Loading2.dismiss();
		DDebug.Log("StartPage-OnLoginSuccess: code: " + loginResult.code + " id: " + loginResult.data.id + " nickname: " + loginResult.data.nickname);

		mIsLogining = false;
		mIsLoginSuccess = true;

		PlayInfo playInfo = loginResult.data.playInfo;
		
		Constants.setupConstants(loginResult.data.cons);
		UserManager.setPlayInfo(playInfo);

		// 更新配置信息
		ConfigMgr.update ();
		
		updateAssetInfo(loginResult.data.cons);
		
		// When the guide is due, mHasPressStart is cleared so the check below does not also open
		// the main page; the guide is shown in its place.
		if (NewGuide2.shouldShow("StartPage", "StartPage1") || NewGuide2.shouldShow("StartPage", "StartPage2")) {
			
			if (mHasPressStart) {
				Loading2.dismiss();
			}
			
			mHasPressStart = false;
			showNewGuide ();
		} 
		
		// True only after OnLoginStart ran and no guide was due.
		if (mHasPressStart) {
			enterMainPage();
		}

		if (mLoginAward) {
		}
	}
	
	/// <summary>
	/// Picks the assets whose server version differs from the version string saved in PlayerPrefs
	/// under the asset name and sums their sizes. The download starts at once on Wi-Fi, or after
	/// the player confirms on other networks.
	/// </summary>
	public void updateAssetInfo(LoginResult.ConstantsArgs args)
	{
		if (args != null && args.assetInfo != null) {
			List<AssetInfoResult> assetInfos = args.assetInfo;
			List<AssetInfoResult> updateList = new List<AssetInfoResult>();
			long totalSize = 0;
			foreach(AssetInfoResult result in assetInfos) {
				if (result != null && result.assetName != null && result.assetName.Length > 0) {
					// An asset with no saved version has nothing to match, so it counts as
					// changed.
					string preAssetVersion = PlayerPrefs.GetString(result.assetName);
					if (result.assetVersion != null && result.assetVersion.Length > 0 && !result.assetVersion.Equals(preAssetVersion)) {
						updateList.Add(result);
						// For example, two changed assets of sizes 100 and 250 give a totalSize of
						// 350, which is passed to the loader along with the list.
						totalSize += result.assetSize;
					}
				}
			}
			
			if (updateList != null && updateList.Count > 0) {
				if (Platform.App.isWifiConnecte()) {
					AssetLoading2.startAssetLoading(updateList, totalSize);
				} else {
					AlertDialog2.show("Little Bear-00", "有新的资源更新哦~\n您现在处于3G网络 马上更新资源么？", "okbutton", () => {
						AssetLoading2.startAssetLoading(updateList, totalSize);
					}, null);
				}
			}
		}
	}

	public void OnLoginFailed(int code, string msg, LoginResult loginResult) 
	{
		DDebug.Log("StartPage-OnLoginFailed: code: " + code + " msg: " + msg );

		// Code 3 returns before any state changes: no retry, no dialog, and the loading view stays
		// as it is.
		if (code == 3)
		{
			return;
		}

		mIsLogining = false;
		mIsLoginSuccess = false;
		
		// The post-increment compares the old count: counts 0 through 4 retry, so the sixth
		// failure in a row (count 5) shows the error dialog instead. The counter is never reset
		// here.
		if (mRetryLoginCount++ < 5) {
			doLogin(Constants.Binding.TYPE_MAC);
		} else {
			Loading2.dismiss();
			AlertDialog2.show("Little Bear-02", "连接服务器失败，请稍后重试～", "okbutton", null, null);
			mIsLoginFailure = true;
		}
	}

	public void enterMainPage()
	{
		DDebug.Log("StartPage-enterMainPage");
		Loading2.dismiss();
		ScenesManager2.showPanel("Prefab/NewUI2/MainPage");
	}

	public void onBtnStart()
	{
		if (LoginControl.needLogin()) 
		{
			Platform.ThirdPlatform.doThirdPlatformLogin();
		} else {
			enterMainPage();
		}
	}

	public void onBtnOption()
	{
		DDebug.Log("StartPage-onBtnOption");
		ScenesManager2.showPanel("Prefab/NewUI2/Setup2");
	}
	
	public void onBtnRank()
	{
		ScenesManager2.showPanel("Prefab/NewUI2/AwardTop");
	}
	
	public IEnumerator updateShowoffYield(float time)
	{
		yield return new WaitForSeconds (time);
		
    	updateShowoffAward ();
	}
	
	/// <summary>
	/// Shows one randomly chosen showoff award icon; the upper bound of Next is exclusive, so index
	/// runs from 0 to Count-1.
	/// </summary>
	private void updateShowoffAward()
	{
		List<GoodItem> awards = AwardManager.getShowoffAwards ();
		if (awards != null && awards.Count > 0) {
			Random rd = new Random ();
			int index = rd.Next (0, awards.Count);

			GoodItem item = awards [index];
			if (item != null && item.iconUrl != null) {
				// The callback runs only once the texture is ready, and only then re-arms
				// mIsShowoffAward, so an item without an icon URL stops the rotation.
				ImageCache.get (gameObject, item.iconUrl, delegate(Texture2D tt, System.Object tag) {
					mIsShowoffAward = true;
					NGUIUtil.setTextureContent(mGOSprtAward, tt);
				});
			}
		}
	}
	
	/// <summary>
	/// Uses the cached login statistics when present and fetches them otherwise. The award dialog
	/// appears only if awards exist, the streak is continuing and UserLoginStatistics.isGet is set;
	/// otherwise the main page opens.
	/// </summary>
	public void getUserLoginStatistics() 
	{
		if(UserManager.getUserLoginStatistics() == null)
		{
			WeltelixAPI.User.getUserLoginStatistics(new RPC.Callback(delegate (string res, System.Net.WebHeaderCollection headers) {
				if (res != null) {
					Debug.Log("updateUserLoginStatistics:" + res);
					ResultTemplate<UserLoginStatistics> result = JsonUtil.DeserializeObject<ResultTemplate<UserLoginStatistics>>(res);
					if (result != null && result.code == 0) {
						UserLoginStatistics statistics = result.data;
						UserManager.setUserLoginStatistics(statistics);
						
						List<LoginAward> loginAward = UserManager.getLoginAward();
						if(loginAward != null && loginAward.Count > 0 && statistics != null && statistics.isContinue && UserLoginStatistics.isGet)
						{
							mLoginAward = false;
							GameObject go = Util.LoadPrefab("Prefab/NewUI2/AlertDialogLoginAward");
							AlertDialogLoginAward dialog = go.GetComponent<AlertDialogLoginAward>();
							dialog.setLoginAward(loginAward);
							dialog.setUserLoginStatistics(statistics);
							dialog.setTarget(gameObject);
							ScenesManager2.showDialog(go, true);
							return;
						}
						else
						{
							enterMainPage();
							return;
						}
					}
					// Reached when the response does not parse or the server code is not 0; a null
					// response opens nothing.
					enterMainPage();
				}
			}));
		}
		else
		{
			List<LoginAward> loginAward = UserManager.getLoginAward();
			UserLoginStatistics statistics = UserManager.getUserLoginStatistics();
			if(loginAward != null && loginAward.Count > 0 && statistics != null && statistics.isContinue && UserLoginStatistics.isGet)
			{
				GameObject go = Util.LoadPrefab("Prefab/NewUI2/AlertDialogLoginAward");
				AlertDialogLoginAward dialog = go.GetComponent<AlertDialogLoginAward>();
				dialog.setLoginAward(loginAward);
				dialog.setUserLoginStatistics(statistics);
				dialog.setTarget(gameObject);
				ScenesManager2.showDialog(go, true);
			}
			else
			{
				enterMainPage();
			}
		}
	}
	
	public void showNewGuide() 
	{
		GameObject guide = Util.LoadPrefab ("Prefab/NewGuide2/StartPageGuide2");
		if (guide != null) {
			ScenesManager2.showDialog(guide, false);
		}
	}

	/// <summary>
	/// Runs the same statistics check as getUserLoginStatistics but never opens the main page: if
	/// the conditions fail, nothing further happens.
	/// </summary>
	private void firstShowLoginAward()
	{
		if(UserLoginStatistics.isGet && !UserManager.isNewGuide())
		{
			Debug.Log("begin firstShowLoginAward ...");
			
			if(UserManager.getUserLoginStatistics() == null)
			{
				WeltelixAPI.User.getUserLoginStatistics(new RPC.Callback(delegate (string res, System.Net.WebHeaderCollection headers) {
					if (res != null) {
						Debug.Log("updateUserLoginStatistics:" + res);
						ResultTemplate<UserLoginStatistics> result = JsonUtil.DeserializeObject<ResultTemplate<UserLoginStatistics>>(res);
						if (result != null && result.code == 0) {
							UserLoginStatistics statistics = result.data;
							UserManager.setUserLoginStatistics(statistics);
							
							List<LoginAward> loginAward = UserManager.getLoginAward();
							if(loginAward != null && loginAward.Count > 0 && statistics != null && statistics.isContinue && UserLoginStatistics.isGet)
							{
								Debug.Log("showLoginAward:" + loginAward.Count + ", us :" + statistics.isContinue);
								GameObject go = Util.LoadPrefab("Prefab/NewUI2/AlertDialogLoginAward");
								AlertDialogLoginAward dialog = go.GetComponent<AlertDialogLoginAward>();
								dialog.setLoginAward(loginAward);
								dialog.setUserLoginStatistics(statistics);
								dialog.setTarget(gameObject);
								ScenesManager2.showDialog(go, true);
							}
						}
					}
				}));
			}
			else
			{
				List<LoginAward> loginAward = UserManager.getLoginAward();
				UserLoginStatistics statistics = UserManager.getUserLoginStatistics();
				if(loginAward != null && loginAward.Count > 0 && statistics != null && statistics.isContinue && UserLoginStatistics.isGet)
				{
					Debug.Log("showLoginAward:" + loginAward.Count + ", us :" + statistics.isContinue);
					GameObject go = Util.LoadPrefab("Prefab/NewUI2/AlertDialogLoginAward");
					AlertDialogLoginAward dialog = go.GetComponent<AlertDialogLoginAward>();
					dialog.setLoginAward(loginAward);
					dialog.setUserLoginStatistics(statistics);
					dialog.setTarget(gameObject);
					ScenesManager2.showDialog(go, true);
				}
			}
		}
	}

	/// <summary>
	/// Enters the award flow only when statistics are enabled and the player is not in the
	/// new-player guide; otherwise it opens the main page.
	/// </summary>
	private void showLoginAward()
	{
		Debug.Log("start showLoginAward ...");
		
		if(UserLoginStatistics.isGet && !UserManager.isNewGuide())
		{
			Debug.Log("begin showLoginAward ...");
			getUserLoginStatistics();
		}
		else
		{
			enterMainPage();
		}
	}
	
	public void onLoginXiaomi(string uid) {
		LoginParam parame = new LoginParam ();
		parame.uid = uid;
		parame.type = Constants.Binding.TYPE_MI;
		doThirdPlatformLogin (parame);
		
		Debug.Log("onLoginXiaomi : " + uid);
	}
	
	// UC登录成功(UC SDK回调，参数为sid)：用sid向服务器换取ucid，再以UC账号登录
	public void onUCLoginSucc(string sid) {
		// A null or empty sid from the callback falls back to the sid the UC SDK currently holds.
		if (sid == null || sid.Length <= 0) {
			sid = UCGameSdk.getSid();
		}
		// The sid is exchanged with the server for a ucid, which then logs in as a UC-bound
		// account through doThirdPlatformLogin.
		WeltelixAPI.Validate.getUCID(sid, UCConfig.cpid, UCConfig.gameid, UCConfig.serverid, UCConfig.channelid, UCConfig.apikey, UCConfig.servername,
			new RPC.Callback(delegate(string res, System.Net.WebHeaderCollection headers) {
				GetUCIDResult result = JsonUtil.DeserializeObject<GetUCIDResult>(res);
				if (result == null || result.code != 0 || result.data == null || result.data.ucid == null) {
					// When there is no server code the failure uses -1000, and it goes through
					// OnLoginFailed, so it counts toward the same retry limit.
					OnLoginFailed(result != null && result.code != null ? (int)result.code : -1000, result != null ? result.msg : null, null);
					return;
				}
				LoginParam param = new LoginParam ();
				param.uid = result.data.ucid;
				param.type = Constants.Binding.TPYE_UC;
				doThirdPlatformLogin (param);
			}, delegate(string msg) {
				OnLoginFailed(-1000, msg, null);
			}));
	}
	
	public void toUCCenter() {
		// Shows a toast instead of the user center when the UC SDK holds no sid.
		if (UCGameSdk.getSid () == null || UCGameSdk.getSid().Length <= 0) {
			ScenesManager.showToast(this.gameObject, "请先点击Start登录~", 3, new Vector3(0, 0, 0), "xiaoxiong_2");
			return;
		}
		UCGameSdk.enterUserCenter ();
	}
}
