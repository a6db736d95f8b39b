/*
 * Runs the login scene: on start it sets up the top bar, asks the platform to check for an update
 * and tries an automatic login. Other ways in are phone login, Weibo or QQ binding, a token result
 * passed to LoginEnd, and the 91 callbacks. Each of these except the binding starters hands
 * OnLoginStart, OnLoginSuccess and OnLoginFailed to LoginControl, and those handlers show or
 * dismiss the progress bar. The failure handler reads the shared isPhoneLogin and lastPhoneNum
 * state to decide whether to keep the number and reopen the phone dialog.
 */
using System.Collections;
using JsonFx.Json;
using UnityEngine;

public class LoginNew : ScenesBase
{
	public GameObject mGOBtnPhoneLogin;
	public GameObject mGOBtn91Login;

	/// <summary>
	/// Only showPhoneLogin assigns this, always to true, and nothing here clears it, so once the
	/// phone dialog has been shown, later failures other than code 3 reopen it.
	/// </summary>
	public bool isPhoneLogin
	{
		get
		{
			return mIsPhoneLogin;
		}
		set
		{
			mIsPhoneLogin = value;
		}
	}
	private bool mIsPhoneLogin = false;

	/// <summary>
	/// Set before each phone login and cleared by any failure except code 1001, so it survives only
	/// that failure.
	/// </summary>
	public string lastPhoneNum
	{
		get
		{
			return mLastPhoneNum;
		}
		set
		{
			mLastPhoneNum = value;
		}
	}
	private string mLastPhoneNum;

	/// <summary>
	/// Starts the platform binding flow for Weibo with -1 and an empty string; nothing here waits
	/// for its outcome.
	/// </summary>
	public void sinaLogin()
	{
		Platform.Binding.startBinding(Constants.Binding.getBindingUrl(Constants.Binding.TYPE_WEIBO, -1L, null, true),
			Constants.Binding.TYPE_WEIBO, -1L, string.Empty);
	}
	
	public void qqLogin()
	{
		Platform.Binding.startBinding(Constants.Binding.getBindingUrl(Constants.Binding.TYPE_OPEN_QQ, -1L, null, true),
			Constants.Binding.TYPE_OPEN_QQ, -1L, string.Empty);
	}
	
	/// <summary>
	/// Null or empty input is ignored silently. Success needs code 0, non-null data and cookie, and
	/// a type value; the cookie is saved before loginWithToken runs. Any other result shows the
	/// server message, or the default text when that message is missing or empty.
	/// </summary>
	public void LoginEnd(string res)
	{
		if (null == res || 0 >= res.Length)
		{
			return;
		}
		LoginResult result = JsonUtil.DeserializeObject<LoginResult>(res);
		if (null != result && 0 == result.code && null != result.data &&
			result.type.HasValue && null != result.cookie)
		{
			User data = result.data;
			string cookiezzzz = result.cookie;
			LoginControl.saveCookie(cookiezzzz);
			LoginControl.loginWithToken(cookiezzzz, result.type, new LoginControl.OnStart(this.OnLoginStart), new LoginControl.OnSuccess(this.OnLoginSuccess), new LoginControl.OnFailure(this.OnLoginFailed));
		}
		else
		{
			var msg = "登录失败";
			if (null != result && null != result.msg && 0 < result.msg.Length)
			{
				msg = result.msg;
			}
			ScenesBase.showToast(msg, "xiaoxiong_2");
		}
	}

	//显示手机登陆界面
	public void showPhoneLogin()
	{
		// If the prefab has no PhoneLogin component, the instance is neither shown nor tracked,
		// and isPhoneLogin stays unchanged.
		var content = Instantiate(Resources.Load("Prefab/NewUI/PhoneLogin")) as GameObject;
		var phoneLogin = content.GetComponent<PhoneLogin>();
		if (phoneLogin != null)
		{
			phoneLogin.loginNew = this;
			
			ScenesBase.showDialog(content);
			isPhoneLogin = true;
		}
	}

	public void showVersionLowConfirm(string msg,string url)
	{
		var content = Instantiate(Resources.Load("Prefab/NewUI/Confirm")) as GameObject;
		var router = content.GetComponent<MessageRouter>();
		// Any message from the confirm dialog opens the non-empty url, hides the dialog and quits,
		// so the user cannot continue with the old version.
		if (router != null)
		{
			router.onMessage = delegate(GameObject arg1) {

				Debug.Log("Quit");

				if(url != null && url.Length > 0){
					Platform.App.openURL(url);
				}
				hideDialog();
				Application.Quit();
			};
			ScenesBase.showDialog(content);
		}
		
		// The hint is set even when the prefab has no MessageRouter, though the dialog is then
		// never shown.
		var confirm = content.GetComponent<Confirm>();
		if (confirm != null)
		{
			confirm.hint = msg;
		}
	}
	
	public void phoneLogin(string phone, string passwd)
	{
		// Stored first so OnLoginFailed can decide whether to keep it.
		lastPhoneNum = phone;
		
		LoginControl.login(phone, passwd, Constants.Binding.TYPE_PHONE,
			new LoginControl.OnStart(this.OnLoginStart), new LoginControl.OnSuccess(this.OnLoginSuccess), new LoginControl.OnFailure(this.OnLoginFailed));
	}
	
	public override void OnStart()
	{
        GameObject go = GameObject.Find("main_top");
        GameObject btnKong = go.transform.FindChild("btn_kong").gameObject;
        btnKong.SetActiveRecursively(true);
        Debug.Log("btnKong:" + btnKong.name);

        GameObject callback91 = GameObject.Find("Callback91");
        if (callback91 != null)
        {
            callback91.name = "OldCallback91";
        }

		gameObject.name = "LoginCamera";
		
		AudioMgr.configSceneButtonSound();

        Debug.Log("Platform checkUpdate ...");

        // The update check and the auto login are both started here, one after the other;
        // appVersionUpdateFinish may start autoLogin again.
        Platform.App.checkUpdate();

		LoginControl.autoLogin(new LoginControl.OnStart(this.OnLoginStart), new LoginControl.OnSuccess(this.OnLoginSuccess), new LoginControl.OnFailure(this.OnLoginFailed));
	}

	public void appVersionUpdateFinish(string res){

        Debug.Log(" unity appVersionUpdateFinish :"+res);
        // Only the exact string "2" quits; null or any other value retries the auto login.
        if(null != res && "2" == res){
            Application.Quit();

        }else{
            LoginControl.autoLogin(new LoginControl.OnStart(this.OnLoginStart), new LoginControl.OnSuccess(this.OnLoginSuccess), new LoginControl.OnFailure(this.OnLoginFailed));
        }

    }
	
	//检查到新版本后回调
	public void appVersionUpdateDidFinish(string res){
        Debug.Log(" unity appVersionUpdateDidFinish :"+res);
		// Only updateResult 2 quits; any other result, or empty input, does nothing, unlike
		// appVersionUpdateFinish.
		if (res != null && 0 < res.Length)
		{
			UpdateResult result = JsonUtil.DeserializeObject<UpdateResult>(res);
			
			if(result != null){

				if(result.updateResult == 2){
					Application.Quit();
				}
			}
		}

	}
	
	public class UpdateResult
	{
		public int updateResult;
		public UpdateResult ()
		{  
		}
	}

	private void OnLoginStart()
	{
		showProgressbar();
	}

	/// <summary>
	/// Constants and play info are stored before toMain opens the main screen. Then every scene
	/// root gets an OnLogin message, where receivers are optional, and the config update runs last.
	/// </summary>
	private void OnLoginSuccess(LoginResult loginResult, string token)
	{
		PlayInfo data = loginResult.data.playInfo;

		Constants.setupConstants(loginResult.data.cons);

		UserManager.setPlayInfo(data);


		toMain();

		UnityUtil.VisitSceneRoots(delegate(GameObject go)
		{
			go.SendMessage("OnLogin", null, SendMessageOptions.DontRequireReceiver);
			return false;
		});

		ConfigMgr.update();
	}

	private void OnLoginFailed(int code, string msg, LoginResult loginResult)
	{
		// Code 3 shows the version confirm, code 5 shows nothing, and any other code shows a
		// toast. For example, code 1001 after the phone dialog was shown gives a toast, keeps
		// lastPhoneNum and reopens the dialog.
		if (code == 3)
		{
			// Gives null when either the result or its appUrl is missing, and the confirm then
			// opens no URL.
			var appUrl = (loginResult != null && loginResult.appUrl != null) ? loginResult.appUrl : null;
			showVersionLowConfirm(msg,appUrl);
		}
		else if (code != 5)
		{
			ScenesBase.showToast(msg, "xiaoxiong_2");
		}


		if (code != 1001)
		{
			lastPhoneNum = null;
		}

		dismissProgressbar();

		if (isPhoneLogin && code != 3)
		{
			showPhoneLogin();
		}
	}
	
	private void toMain()
	{
		dismissProgressbar();
		ScenesBase.showContentWithName("Prefab/NewUI/MainChoose", true);
	}

	private void showProgressbar()
	{
		Dialog.showLoadingProgress(gameObject);
	}

	IEnumerator QuitDelayed(float f)
	{
		yield return new WaitForSeconds(f);
		Application.Quit();
	}
	
	private void dismissProgressbar()
	{
		Dialog.destoryLoadingProgress(gameObject);
	}
	
	/// <summary>
	/// These top-bar overrides hide their button and return true; only setupTopBgBig and
	/// setupPaomadeng show theirs.
	/// </summary>
	public override bool setupBtnHelp(GameObject btn)
	{
		btn.SetActiveRecursively(false);
		return true;
	}
	
	public override bool setupBtnHome(GameObject btn)
	{
		btn.SetActiveRecursively(false);
		return true;
	}
	
	public override bool setupBtnMyToy(GameObject btn)
	{
		btn.SetActiveRecursively(false);
		return true;
	}
	
	public override bool setupBtnSetup(GameObject btn)
	{
		btn.SetActiveRecursively(false);
		return true;
	}
	
	public override bool setupTopTitle(GameObject btn)
	{
		btn.SetActiveRecursively(false);
		return true;
	}
	
	public override bool setupHomeLogo(GameObject btn)
	{
		btn.SetActiveRecursively(false);
		return true;
	}

	public override bool setupTopBg(GameObject btn)
	{
		btn.SetActiveRecursively(false);
		return true;
	}
	
	public override bool setupTopBgBig(GameObject btn)
	{
		btn.SetActiveRecursively(true);
		return true;
	}

	public override bool setupBottom(GameObject btn, GameObject btn2)
	{
		return base.setupBottom(btn, btn2);
	}

	public override UITweener doHideTitleAnimation(GameObject top, GameObject marquee, GameObject bottom)
	{
		// Slides both the marquee and the top to y 500 over half a second and returns the top's
		// tween; with no top, nothing moves.
		if (top != null)
		{
			TweenPosition.Begin(marquee, 0.5f, new Vector3(0, 500, 0));
			return TweenPosition.Begin(top, 0.5f, new Vector3(0, 500, 0));
		}
		else
		{
			return null;
		}
	}
	
	public override UITweener doShowTitleAnimation(GameObject top, GameObject marquee, GameObject bottom)
	{
		// Needs an active top. The top eases back to the origin in 0.5 s while the marquee drops
		// to y -150 in 0.25 s, and the caller gets the top's tween.
		if (top != null && top.active)
		{
			var tt = TweenPosition.Begin(top, 0.5f, new Vector3(0, 0, 0));
			TweenPosition.Begin(marquee, 0.25f,new Vector3(0, -150, 0));
			tt.method = UITweener.Method.EaseOut;
			tt.steeperCurves = true;
			return tt;
		}
		else
		{
			return null;
		}
	}
	
	public override bool setupPaomadeng(GameObject btn)
	{
		btn.SetActiveRecursively(true);
		return true;
	}
	
	public override void OnUpdate()
	{
		
	}
	
	public void doLoin91()
	{
	}
	
	public void kNdCPLoginNotification(string res)
	{
		if (null != res && 0 < res.Length)
		{
			Result91 result = JsonUtil.DeserializeObject<Result91>(res);
			
			// Only error -12 triggers a logout; other values and unparsable input are ignored.
			if(null != result && -12 == result.error){
				Debug.Log("Do Logout In LoginNew");
				LoginControl.logout();
			}
		}
	}
	
	public class BaseInfo91
	{
		public string uin;
		public string nickName;
		public string checkSum;
		public string sessionId;
	}
	
	public void CallbackBaseInfo(string resData)
	{
		// The four parsed fields go whole to login91 along with the usual handlers; empty or
		// unparsable data starts no login.
		if (null != resData && 0 < resData.Length)
		{
			BaseInfo91 result = JsonUtil.DeserializeObject<BaseInfo91>(resData);
			if (null != result)
			{
				Debug.Log("91Nickname: " + result.nickName);
				LoginControl.login91(result, new LoginControl.OnStart(this.OnLoginStart), new LoginControl.OnSuccess(this.OnLoginSuccess), new LoginControl.OnFailure(this.OnLoginFailed));
			}
		}
	}
}
