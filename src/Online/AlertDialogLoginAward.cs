/*
 * Shows a six-slot daily login reward dialog built from a list of LoginAward entries and the
 * user's login streak in UserLoginStatistics. The owner sets the list, the statistics and an
 * optional target through the setters; on the first Update, initUi fills every slot and
 * getLoginAward notifies the server. Each slot is shown as already claimed, claimable today or not
 * yet reached, depending on how continueTimes compares with the slot's day. A getAwardN method
 * acts only when the streak equals N: it shows the reward, shows a toast, and then yieldDismmiss
 * sends enterMainPage to the target and closes the dialog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AlertDialogLoginAward : MonoBehaviour {

	public GameObject award1,award2,award3,award4,award5,award6;
	public GameObject label1,label2,label3,label4,label5,label6;
	public GameObject ok1,ok2,ok3,ok4,ok5,ok6;
	/// <summary>
	/// Reward entries. An entry's day (1 to 6) picks its slot, and entries with any other day are
	/// skipped; a later entry with the same day rewrites that slot's label and marker.
	/// </summary>
	private List<LoginAward> list;
	private UserLoginStatistics us;
	/// <summary>
	/// Cleared after the first Update, so the slots are built and the server is called only once
	/// for each dialog.
	/// </summary>
	private bool mUpdate = true;
	/// <summary>
	/// Yellow (r=1, g=1, b=0, a=1), converted from a Vector4 and given to the label of today's
	/// claimable slot.
	/// </summary>
	private Color aColor = new Vector4(1f,1f,0f,1f);
	public GameObject target;

	public void setLoginAward(List<LoginAward> p){
		list = p;
	}
	public void setUserLoginStatistics(UserLoginStatistics p){
		us = p;
	}
	public void setTarget(GameObject t){
		target = t;
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// list and us must be set before the first frame, because initUi loops over list and reads
		// us; a null value for either throws here.
		if (mUpdate) {
			initUi();
			getLoginAward();
			mUpdate = false;
		}
	}
	void initUi(){
		// Example with continueTimes = 3: days 1 and 2 count as claimed (3 > day), so their check
		// marks show with "type x num"; day 3 equals the streak and gets the yellow claim text;
		// the labels for days 4 to 6 are hidden.
		foreach(LoginAward la in list){
			if(la.day == 1){
				// The texture arrives in a callback. A null texture leaves the slot's prefab image
				// in place.
				ImageCache.get (gameObject, la.url, (Texture2D txtr, object tag) => {
					if(txtr != null) {
						NGUIUtil.setTextureContentWithPixelPerfect(award1, txtr);
					}
				});
				bool re = us.continueTimes>la.day;
				ok1.SetActiveRecursively(re);
				if(re){
					// A type of 0 shows the diamond label, and any other value shows the gold-coin
					// label.
					string type = la.type==0?"钻石":"金币";
					NGUIUtil.setLblContent(label1, type+"x"+la.num+"");
				}else if(us.continueTimes==la.day){
					UILabel lbl = label1.GetComponent<UILabel>();
					lbl.color = aColor;
					NGUIUtil.setLblContent(label1, "点击领取");
				}else{
					label1.SetActiveRecursively(false);
				}
			}
			if(la.day == 2){
				ImageCache.get (gameObject, la.url, (Texture2D txtr, object tag) => {
					if(txtr != null) {
						NGUIUtil.setTextureContentWithPixelPerfect(award2, txtr);
					}
				});
				bool re = us.continueTimes>la.day;
				ok2.SetActiveRecursively(re);
				if(re){
					string type = la.type==0?"钻石":"金币";
					NGUIUtil.setLblContent(label2, type+"x"+la.num+"");
				}else if(us.continueTimes==la.day){
					UILabel lbl = label2.GetComponent<UILabel>();
					lbl.color = aColor;
					NGUIUtil.setLblContent(label2, "点击领取");
				}else{
					label2.SetActiveRecursively(false);
				}
			}
			if(la.day == 3){
				ImageCache.get (gameObject, la.url, (Texture2D txtr, object tag) => {
					if(txtr != null) {
						NGUIUtil.setTextureContentWithPixelPerfect(award3, txtr);
					}
				});
				bool re = us.continueTimes>la.day;
				ok3.SetActiveRecursively(re);
				if(re){
					string type = la.type==0?"钻石":"金币";
					NGUIUtil.setLblContent(label3, type+"x"+la.num+"");
				}else if(us.continueTimes==la.day){
					UILabel lbl = label3.GetComponent<UILabel>();
					lbl.color = aColor;
					NGUIUtil.setLblContent(label3, "点击领取");
				}else{
					label3.SetActiveRecursively(false);
				}
			}
			if(la.day == 4){
				ImageCache.get (gameObject, la.url, (Texture2D txtr, object tag) => {
					if(txtr != null) {
						NGUIUtil.setTextureContentWithPixelPerfect(award4, txtr);
					}
				});
				bool re = us.continueTimes>la.day;
				ok4.SetActiveRecursively(re);
				if(re){
					string type = la.type==0?"钻石":"金币";
					NGUIUtil.setLblContent(label4, type+"x"+la.num+"");
				}else if(us.continueTimes==la.day){
					UILabel lbl = label4.GetComponent<UILabel>();
					lbl.color = aColor;
					NGUIUtil.setLblContent(label4, "点击领取");
				}else{
					label4.SetActiveRecursively(false);
				}
			}
			if(la.day == 5){
				ImageCache.get (gameObject, la.url, (Texture2D txtr, object tag) => {
					if(txtr != null) {
						NGUIUtil.setTextureContentWithPixelPerfect(award5, txtr);
					}
				});
				bool re = us.continueTimes>la.day;
				ok5.SetActiveRecursively(re);
				if(re){
					string type = la.type==0?"钻石":"金币";
					NGUIUtil.setLblContent(label5, type+"x"+la.num+"");
				}else if(us.continueTimes==la.day){
					UILabel lbl = label5.GetComponent<UILabel>();
					lbl.color = aColor;
					NGUIUtil.setLblContent(label5, "点击领取");
				}else{
					label5.SetActiveRecursively(false);
				}
			}
			if(la.day == 6){
				ImageCache.get (gameObject, la.url, (Texture2D txtr, object tag) => {
					if(txtr != null) {
						NGUIUtil.setTextureContentWithPixelPerfect(award6, txtr);
					}
				});
				bool re = us.continueTimes>la.day;
				ok6.SetActiveRecursively(re);
				if(re){
					string type = la.type==0?"钻石":"金币";
					NGUIUtil.setLblContent(label6, type+"x"+la.num+"");
				}else if(us.continueTimes==la.day){
					UILabel lbl = label6.GetComponent<UILabel>();
					lbl.color = aColor;
					NGUIUtil.setLblContent(label6, "点击领取");
				}else{
					label6.SetActiveRecursively(false);
				}
			}
		}
	}
	/// <summary>
	/// Only acts when the streak is exactly 1. It reads the amount and type through getNum/getType,
	/// marks the slot, and closes the dialog after 2 seconds. The other five slots wait 1 second.
	/// </summary>
	void getAward1(){
		if(us.continueTimes == 1){
			int num = getNum(1);
			string type = getType(1)==0?"钻石":"金币";
			NGUIUtil.setLblContent(label1, type+"x"+num+"");
			ok1.SetActiveRecursively(true);
			ScenesManager.showToast(gameObject,"恭喜获得"+num+type,2, new Vector3(0,0,0),"xiaoxiong");
			StartCoroutine(yieldDismmiss(2f));
		}
	}
	void getAward2(){
		if(us.continueTimes == 2){
			int num = getNum(2);
			string type = getType(2)==0?"钻石":"金币";
			NGUIUtil.setLblContent(label2, type+"x"+num+"");
			ok2.SetActiveRecursively(true);
			ScenesManager.showToast(gameObject,"恭喜获得"+num+type,2, new Vector3(0,0,0),"xiaoxiong");
			StartCoroutine(yieldDismmiss(1f));
		}
	}
	void getAward3(){
		if(us.continueTimes == 3){
			int num = getNum(3);
			string type = getType(3)==0?"钻石":"金币";
			NGUIUtil.setLblContent(label3, type+"x"+num+"");
			ok3.SetActiveRecursively(true);
			ScenesManager.showToast(gameObject,"恭喜获得"+num+type,2, new Vector3(0,0,0),"xiaoxiong");
			StartCoroutine(yieldDismmiss(1f));
		}
	}
	void getAward4(){
		if(us.continueTimes == 4){
			int num = getNum(4);
			string type = getType(4)==0?"钻石":"金币";
			NGUIUtil.setLblContent(label4, type+"x"+num+"");
			ok4.SetActiveRecursively(true);
			ScenesManager.showToast(gameObject,"恭喜获得"+num+type,2, new Vector3(0,0,0),"xiaoxiong");
			StartCoroutine(yieldDismmiss(1f));
		}
	}
	void getAward5(){
		if(us.continueTimes == 5){
			int num = getNum(5);
			string type = getType(5)==0?"钻石":"金币";
			NGUIUtil.setLblContent(label5, type+"x"+num+"");
			ok5.SetActiveRecursively(true);
			ScenesManager.showToast(gameObject,"恭喜获得"+num+type,2, new Vector3(0,0,0),"xiaoxiong");
			StartCoroutine(yieldDismmiss(1f));
		}
	}
	void getAward6(){
		if(us.continueTimes == 6){
			int num = getNum(6);
			string type = getType(6)==0?"钻石":"金币";
			NGUIUtil.setLblContent(label6, type+"x"+num+"");
			ok6.SetActiveRecursively(true);
			ScenesManager.showToast(gameObject,"恭喜获得"+num+type,2, new Vector3(0,0,0),"xiaoxiong");
			StartCoroutine(yieldDismmiss(1f));
		}
	}
	/// <summary>
	/// Returns the num of the first entry whose day matches, or 0 if none matches. With no day-4
	/// entry, for example, getAward4 shows "x0".
	/// </summary>
	int getNum(int day){
		int num = 0;
		foreach(LoginAward la in list){
			if(la.day == day){
				num = la.num;
				break;
			}
		}
		return num;
	}
	/// <summary>
	/// Same lookup as getNum. The default of 0 means a missing day shows as the diamond type.
	/// </summary>
	int getType(int day){
		int type =0 ;
		foreach(LoginAward la in list){
			if(la.day == day){
				type = la.type;
				break;
			}
		}
		return type;
	}
	/// <summary>
	/// Waits, then sends enterMainPage to target only if target is set, and then closes the current
	/// dialog through ScenesManager2 either way.
	/// </summary>
	public IEnumerator yieldDismmiss(float time){
		yield return new WaitForSeconds(time);
		if (target != null) {
			target.SendMessage("enterMainPage");
		}
		ScenesManager2.dismissDialog();
	}
	/// <summary>
	/// Does the same slot setup as one block of initUi, but the label always uses the gold-coin
	/// text, whatever the entry's type.
	/// </summary>
	void setContent(GameObject ok,GameObject label,GameObject award,int day,int num,string url){
		ImageCache.get (gameObject, url, (Texture2D txtr, object tag) => {
			if(txtr != null) {
				NGUIUtil.setTextureContentWithPixelPerfect(award, txtr);
			}
		});
		bool re = us.continueTimes>day;
		ok.SetActiveRecursively(re);
		if(re){
			NGUIUtil.setLblContent(label,"金币"+"x"+num+"");
		}else if(us.continueTimes==day){
			UILabel lbl = label.GetComponent<UILabel>();
			lbl.color = aColor;
			NGUIUtil.setLblContent(label, "点击领取");
		}else{
			label.SetActiveRecursively(false);
		}
	}
	void getLoginAward() { 
		// Logs the raw response. Only a parsed Result with code 0 clears the static isGet flag; an
		// empty response, a null parse or any other code leaves the flag as it was.
		WeltelixAPI.Store.getLoginAward(new RPC.Callback(null, (string res, System.Net.WebHeaderCollection headers) => {
			Debug.Log("getLoginAward:"+res);
			if (res != null && res.Length > 0) {
				Result ret = JsonUtil.DeserializeObject<Result>(res);
				if (ret != null) {
					if (ret.code == 0) {
						UserLoginStatistics.isGet = false;
					}
				}
			}
		}, null, null));
	}
}
