/*
 * Runs the phone-binding form. It fills in the number the server already has, or else the last one
 * entered, sends an SMS verification code, and submits that code. A valid bound number returned by
 * getPhoneNum hides the code field, both buttons and the second divider, leaving only the number.
 * getValidateCode stores the number under the setting phone_binding_validate before its request,
 * and validateCode reads it back to update mUIPhoneNum on success. Local regexes check both inputs
 * before any request.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class ValidateCode : ScenesBase
{
	public  GameObject mValidatePhone; //手机号码
	public  GameObject mValidateCode; //验证码
	public GameObject mGetValidateBut; //获取验证码按钮
	public GameObject mValidateBut; //验证按钮
	public GameObject mDottedline1; //分隔线
	public GameObject mDottedline2; //分隔线
	public GameObject mUIPhoneNum;//UI上显示的这个手机号
	
	private User mUser; 
	
	// Use this for initialization
	void Start ()
	{
		AudioMgr.configSceneButtonSound();
		mUser=UserManager.getUser();
		if(mUser!=null){
			getPhoneNum();
		}
		
		// Restores the last number sent by getValidateCode; the server call above may overwrite it
		// when it returns.
		string phoneNum=SettingMgr.getString("phone_binding_validate",null);
		if(phoneNum!=null){
			NGUIUtil.setIptContent(mValidatePhone,phoneNum);
		}
	}
	
	//获取手机号
	public void getPhoneNum(){
		WeltelixAPI.User.getPhoneNum(new RPC.Callback(
			
			null, //on_start
			
			(res, headers) => //on_success
			{ 
				if (res != null && res.Length > 0)
				{
					GetPhoneNumResult result = JsonUtil.DeserializeObject<GetPhoneNumResult>(res);
					if (result != null)
					{
						if (result.code == 0 && result.data != null && result.data.phone != null) {
							// The returned number is stored on mUser even when it fails isPhone.
							mUser.phoneNum=result.data.phone;
							if (isPhone (mUser.phoneNum))
							{
								NGUIUtil.setIptContent(mValidatePhone,mUser.phoneNum);
								mValidateCode.SetActiveRecursively(false);
								mGetValidateBut.SetActiveRecursively(false);
								mValidateBut.SetActiveRecursively(false);
								mDottedline2.SetActiveRecursively(false);
							}
						}
					}
				}
			},
			null, //on_failure
			null //on_cancelled
			
			));
	}
	
    //获取验证码
    public void getValidateCode()
    {
        UIInput input=mValidatePhone.transform.GetComponent<UIInput>();
        string phoneNum=input.text;
        if (isPhone(phoneNum) == false)
        {
			showToast("手机号不太正确哦","xiaoxiong_2");
            return;
        }
        // Saved before the request, so the number is kept even if the server rejects it.
        SettingMgr.setString("phone_binding_validate", phoneNum);

        WeltelixAPI.Account.getValidateCode(phoneNum, new RPC.Callback(

            (RPC.OnSuccess)((res, headers) => //on_success
            {
                Debug.Log("getValidateCode:" + res);
                Result result = JsonUtil.DeserializeObject<Result>(res);
                if (result != null)
                {
                    // Code 0 hides the send button, -9 means the number is already taken, and any
                    // other code gets a generic retry message.
                    if (result.code == 0)
                    {
						mGetValidateBut.SetActiveRecursively(false);
						showToast("验证码短信已发送，如果10分钟还没收到，你可以尝试重新发送哦","xiaoxiong");
                    }
					else if (result.code == -9)
                    {
						showToast("这个号码已经被使用了，换一个来绑定吧","xiaoxiong_2");
                    }
                    else
                    {
						showToast("哎呀，遇到问题了。再试一遍吧～","xiaoxiong_2");
                    }
                }
            })
            ));
    }

    //点击提交验证码
    public void validateCode()
    {
        string validateCode = NGUIUtil.getInputValue(mValidateCode, null);

        // Only a six-digit code reaches the server; anything else gets the error toast at once.
        if (isCode(validateCode))
        {
            WeltelixAPI.Account.validateCode(validateCode, new RPC.Callback(

                (res, headers) => //on_success
                {
                    Result result = JsonUtil.DeserializeObject<Result>(res);
                    if (result != null)
                    {
                        if (result.code == 0)
                        {
							showToast("手机号码绑定成功!","xiaoxiong");
							NGUIUtil.setLblContent(mUIPhoneNum,SettingMgr.getString("phone_binding_validate",null));
							doClose();
                        }
                        else
                        {
							showToast("手机号码绑定失败!","xiaoxiong_2");
							// A rejected code shows the send button again so a new code can be
							// requested.
							mGetValidateBut.SetActiveRecursively(true);
                        }
                    }
                }
                )
            );
        }
        else {
			showToast("验证码错误!","xiaoxiong_2");
        }
    }

    public bool isPhone(string str)
    {
        if (str == null || str.Length == 0)
        {
            return false;
        }
        // Accepts 11 digits that begin with 1 followed by a digit from 3 to 9; a string starting
        // with 12, or one of 10 digits, fails.
        Regex reg = new Regex(@"^1[3-9][0-9]{9}$");
        return reg.IsMatch(str);
    }

    public bool isCode(string str)
    {
        if (str == null || str.Length == 0)
        {
            return false;
        }
        Regex reg = new Regex(@"^[0-9]{6}$");
        return reg.IsMatch(str);
    }
	
	public void setUIPhoneNum(GameObject phoneNum){
		mUIPhoneNum=phoneNum;
	}

	public void doClose()
	{
		hideDialog();
		// After this dialog is hidden, a fresh AccountInfo prefab is instantiated and shown in its
		// place.
		GameObject aInfo = Instantiate(Resources.Load("Prefab/NewUI/AccountInfo")) as GameObject;
		ScenesManager.switchDialogItem(aInfo);
	}

}
