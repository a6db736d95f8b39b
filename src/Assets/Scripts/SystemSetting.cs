/*
 * Settings dialog that shows the stored music and sound-effect choices on two checkboxes and opens
 * the feedback, about, account and rating views. The first OnUpdate copies stored values onto the
 * checkboxes, and later toggles save the new value and reapply it.
 */
using UnityEngine;
using static Platform;

public class SystemSetting : ScenesBase{
	public GameObject musicObj;
	public GameObject soundObj;
	
	/// <summary>
	/// The first setMusic or setSound call only clears its flag, so the value is stored and applied
	/// only from the second call on.
	/// </summary>
	private bool mMusic=true;
	private bool mSound=true;
	private bool mUpdate = true;
	private string appStoreUrl;
	
	public override void OnStart()
	{
		AudioMgr.configSceneButtonSound();
		appStoreUrl = ConfigMgr.getAppstoreUrl();
	}
	
	public override void OnUpdate()
	{
		if(mUpdate){
			setContent();
			mUpdate = false;
		}
	}
	
	//设置属性值
	public void setContent(){
		NGUIUtil.setCheckBoxStatus(musicObj, SettingMgr.getBackgroundMusic());
		NGUIUtil.setCheckBoxStatus (soundObj, SettingMgr.getSoundEffect());
	}
	
	public  void setMusic(bool isCheck)
	{
		if(mMusic){
			mMusic=false;
		}else{
			SettingMgr.setBackgroundMusic (isCheck);
			NGUIUtil.setCheckBoxStatus (musicObj, isCheck);
			// Every scene root gets a configBackgroundMusic message, and roots without that method
			// are ignored.
			UnityUtil.VisitSceneRoots ( (go) => {
				go.SendMessage ("configBackgroundMusic", null, SendMessageOptions.DontRequireReceiver);
				return false;
			});
		}
	}
	
	public  void setSound(bool isCheck)
	{
		if(mSound){
			mSound=false;
		}else{
			SettingMgr.setSoundEffect (isCheck);
			NGUIUtil.setCheckBoxStatus (soundObj, isCheck);
			// Button sounds are reconfigured so the new sound-effect setting takes effect at once.
			AudioMgr.configSceneButtonSound ();
		}
	}
	
	public void toFeedback()
	{
		GameObject view = Instantiate(Resources.Load ("Prefab/NewUI/AdviceFeedback")) as GameObject;
		AdviceFeedback feedback = view.GetComponent<AdviceFeedback>();
		showDialog(view);
	}

	public void toGrade()
	{
		// appStoreUrl is only logged here, and startMarket is called without it.
		Debug.Log ("toGrade:" + appStoreUrl);
		App.startMarket();
	}

	public void toUs()
	{
		GameObject view = Instantiate(Resources.Load ("Prefab/NewUI/AboutUs")) as GameObject;
		AdviceFeedback feedback = view.GetComponent<AdviceFeedback>();
		showDialog(view);
	}
	//账户信息
	public void toAccountInfoSetup()
	{
		GameObject go = Instantiate(Resources.Load ("Prefab/NewUI/AccountInfo")) as GameObject;
		AccountInfoSetup accountInfoSetup=go.GetComponent<AccountInfoSetup>();
		// The account view is flagged as opened from system settings before it is switched in as a
		// dialog.
		accountInfoSetup.setSystemSet(true);
		ScenesManager.switchDialogItem (go);
	}

	public void doClose()
	{
		hideDialog();
	}
}
