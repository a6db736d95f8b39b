/*
 * Collects feedback text and a contact phone number from an NGUI form and sends them to the
 * server. On start it logs a feedback statistic and shows the attached goods description as the
 * title. It also prefills the phone field with the number the server holds, when that number
 * passes isPhone. sendFeedback checks both inputs before calling the feedback API. When closeObj
 * is null the script acts as its own dialog (showToast, hideDialog); when it is set, toasts go
 * through toastCamera and closing hides closeObj instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class FeedbackByGold : ScenesBase
{
    public GameObject inputContentObj;
    public GameObject inputPhoneObj;
    public GameObject titleLabelObj;
	public GameObject closeObj;
	public GameObject toastCamera;
	public GameObject btnOkObj;
	
	/// <summary>
	/// Set via setGoodItem; it must be assigned before Start runs for its description to reach the
	/// title label.
	/// </summary>
	private GoodItem mGoodItem=null;
	private bool mClear = true;
	
    // Use this for initialization
    void Start()
    {

		WeltelixAPI.Statistic.onClickFeedback (UserManager.getUser ().id.Value, null);
        AudioMgr.configSceneButtonSound();
		if (mGoodItem != null) 
		{
			NGUIUtil.setLblContent(titleLabelObj, mGoodItem.desc);
		}

		WeltelixAPI.User.getPhoneNum(new RPC.Callback(
			
			null, //on_start
			
			(res, headers) => //on_success
			{ 
				if (res != null && res.Length > 0)
				{
					GetPhoneNumResult result = JsonUtil.DeserializeObject<GetPhoneNumResult>(res);
					if (result != null)
					{
						// The number is prefilled only when the request returned code 0 and the
						// phone passes the same format check that sendFeedback uses.
						if (result.code == 0 && result.data != null && result.data.phone != null) {
							string phoneNum = result.data.phone;
							if (isPhone(phoneNum))
							{
								NGUIUtil.setIptContent(inputPhoneObj, phoneNum);
							}
						}
					}
				}
			},
			null, //on_failure
			null //on_cancelled
			
			));
    }

	/// <summary>
	/// Waits the given number of seconds, then shows the thank-you toast through toastCamera.
	/// </summary>
	private IEnumerator delayActive(float time){
		yield return new WaitForSeconds(time);
		
		Toast.showToast(toastCamera, "谢谢您的反馈！", 2, new Vector3(0, 219.53f, 0), "xiaoxiong");
	}

    public void sendFeedback()
    {
		string content = NGUIUtil.getInputValue(inputContentObj, null);
		string phoneNum = NGUIUtil.getInputValue (inputPhoneObj, null);
		
		if (content == null || content.Length <= 0) {
			
			if(closeObj == null){
				showToast("请填写反馈信息","xiaoxiong_2");
			}else{
				Toast.showToast(toastCamera, "请填写反馈信息", 2, new Vector3(0, 219.53f, 0), "xiaoxiong_2");
			}
			return;
		}
		
		// An empty phone field shows a prompt without returning, but isSend stays false so no
		// request is made; a malformed number returns early.
		string mPhoneOrQQ=null;
		bool isSend=false;
		if (isPhone (phoneNum)) {
			mPhoneOrQQ="手机号码："+phoneNum;
			isSend=true;
		}else if(phoneNum == null || phoneNum.Length == 0){
			if(closeObj == null){
				showToast("请填写手机号码哦","xiaoxiong_2");
			}else{
				Toast.showToast(toastCamera, "请填写手机号码哦", 2, new Vector3(0, 219.53f, 0), "xiaoxiong_2");
			}
		}else{
			if(closeObj == null){
				showToast("手机号码不对哦","xiaoxiong_2");
			}else{
				Toast.showToast(toastCamera, "手机号码不对哦", 2, new Vector3(0, 219.53f, 0), "xiaoxiong_2");
			}
			return;
		}
		
		if (isSend) {
			WeltelixAPI.Message.feedback(content, mPhoneOrQQ, new RPC.Callback(

				()=>{ //on_start
					// Hides the OK button as soon as the request starts so the form cannot be
					// submitted twice.
					btnOkObj.SetActiveRecursively(false);
				},
				(res, headers) => //on_success
				{ 
					if(res!=null&&res.Length>0){
						Result result = JsonUtil.DeserializeObject<Result>(res);
						if(result != null)
						{
							// Only code 0 counts as success; any other code, or an empty reply,
							// leaves the form open with no message.
							if(result.code == 0)
							{
								if(closeObj == null){
									hideDialog();
									showToast("谢谢您的反馈！","xiaoxiong");
								}else{
									closeObj.SetActiveRecursively(false);
									Toast.showToast(toastCamera, "谢谢您的反馈！", 2, new Vector3(0, 219.53f, 0), "xiaoxiong");
								}
							}
						}
					}
				},
				null, //on_failure
				null //on_cancelled
				
				));
		}
    }

    public bool isPhone(string str)
    {
        if (str == null || str.Length == 0)
        {
            return false;
        }
        Regex reg = new Regex(@"^1[3-9][0-9]{9}$");
        return reg.IsMatch(str);
    }
    
	public void setGoodItem(GoodItem pGoodItem){
		mGoodItem=pGoodItem;
	}
	
	public void setColseObj(GameObject p){
		closeObj = p;
	}
	
	public void setToastCamera(GameObject p){
		toastCamera=p;
	}
	
	public void doClose(){
		if(closeObj==null){
			hideDialog();
		}else{
			closeObj.SetActiveRecursively(false);
		}
	}

}
