/*
 * Shows a popup for one toy, where the player can sell it for silver or exchange it for a prize.
 * Callers first pass the target, toy id, count, slot index, user level and boss flag through the
 * setters. OnStart starts the phone and user-detail queries, picks which buttons to show, then
 * calls loadToy. loadToy's callback fills the labels and loads the 3D model, which fades in with
 * the black mask. On a successful sale or exchange, mCount and the level's toy count each drop by
 * one and mTarget receives "invalidate". Closing fades out first and hides the dialog when the
 * mask tween finishes.
 */
using System;
using UnityEngine;
using static RPC;
using static WeltelixAPI;

public class MyToyDialog : ScenesBase
{
	public GameObject mTarget;
	public GameObject toyNameObj;
	public GameObject toyPriceObj;
	public GameObject totalSilverObj;
	public GameObject mGOSprtBlackBack;
	public GameObject mGOExchangeAwardBut;
	public GameObject mGOSellToyBut;
	public GameObject mGOLblTips;
	public GameObject mGOSellAnimPanel;
	public GameObject mGOSprtSilverCoin;
	public GameObject mGoTotalSprt;
	public GameObject mGoPriceSprt;
	
	
	public String name;
	public String price;
	public String count;
	
	public int mToyId;
	public int mCount;
	public int mIndex;
	public UserLevel mUserLevel;
	public Boolean isBoss;
	public Boolean isPhoneNum;
	public Boolean isUserAddr;
	public bool butFlag=true;
	public Toy mToy;
	private GameObject toy3DParent;
	
	private Account mAccount;
	/// <summary>
	/// Returns the cached account, or fetches it from UserManager.getAccount and caches it. Returns
	/// null if neither gives one.
	/// </summary>
	public Account account {
		get {
			if (mAccount != null) {
				return mAccount;
			}
			if ((mAccount = UserManager.getAccount()) != null) {
				return mAccount;
			}
			return null;
		}
		set {
			mAccount=value;
		}
	}
	
	
	public override void OnStart ()
	{
		// Both queries answer through callbacks that set isUserAddr and isPhoneNum. Only
		// exchangeAward reads these flags.
		getUserdetail();
		getPhoneNum();
		// Button layout. A boss on a GOLD level with count 2 or more shows both buttons, and with
		// count 1 shows only exchange, moved to (0,-320,0). Any other case with count 2 or more
		// shows only sell, moved to the same spot. Every remaining case, including zero or
		// negative counts, hides both buttons.
		if(isBoss)
		{
			if(mUserLevel.levelType==Constants.LevelType.GOLD)
			{
				if(mCount>=2)
				{
					mGOExchangeAwardBut.SetActiveRecursively(true);
					mGOSellToyBut.SetActiveRecursively(true);
				}else if(mCount<=1)
				{
					if(mCount>0)
					{
						mGOExchangeAwardBut.SetActiveRecursively(true);
						mGOExchangeAwardBut.transform.localPosition=new Vector3(0,-320,0);
						mGOSellToyBut.SetActiveRecursively(false);
					}else
					{
						mGOExchangeAwardBut.SetActiveRecursively(false);
						mGOSellToyBut.SetActiveRecursively(false);
					}
				}	
			}else
			{
				if(mCount>=2)
				{
					mGOExchangeAwardBut.SetActiveRecursively(false);
					mGOSellToyBut.SetActiveRecursively(true);
					mGOSellToyBut.transform.localPosition=new Vector3(0,-320,0);
				}else
				{
					mGOExchangeAwardBut.SetActiveRecursively(false);
					mGOSellToyBut.SetActiveRecursively(false);
				}
			}
			
		}else
		{
			if(mCount>=2)
			{
				mGOExchangeAwardBut.SetActiveRecursively(false);
				mGOSellToyBut.SetActiveRecursively(true);
				mGOSellToyBut.transform.localPosition=new Vector3(0,-320,0);
			}else
			{
				mGOExchangeAwardBut.SetActiveRecursively(false);
				mGOSellToyBut.SetActiveRecursively(false);
			}
		}
		
		// The sell animation panel stays hidden until sellToy turns it on.
		mGOSellAnimPanel.SetActiveRecursively(false);	
		loadToy();
	}
	
	/// <summary>
	/// Sets the mask and the model parent to alpha 0, then tweens both to alpha 1 over 0.7 s. It
	/// runs from showToyModel, after toy3DParent has been assigned.
	/// </summary>
	public void blackMaskFadeIn(){
		NGUIUtil.setWidgetColor(mGOSprtBlackBack,new Color(255,255,255,0));
		TweenColor tweenPanel = TweenColor.Begin(mGOSprtBlackBack, 0.7f, new Color(255,255,255,1));
		
		NGUIUtil.setWidgetColor(toy3DParent,new Color(255,255,255,0));
		TweenColor tweenPt = TweenColor.Begin(toy3DParent, 0.7f, new Color(255,255,255,1));
	}
	
	public void blackMaskFadeOut(){
		// toy3DParent is assigned only when the model bundle has loaded, so the dialog may close
		// with only the mask to fade.
		if(toy3DParent!=null)
		{
			NGUIUtil.setWidgetColor(toy3DParent,new Color(255,255,255,1));
			TweenColor tweenPt = TweenColor.Begin(toy3DParent, 0.7f, new Color(1,1,1,0));
		}
		
		NGUIUtil.setWidgetColor(mGOSprtBlackBack,new Color(255,255,255,1));
		TweenColor tweenPanel = TweenColor.Begin(mGOSprtBlackBack, 0.7f, new Color(1,1,1,0));
		// When the 0.7 s mask fade ends, hideCurrentModel is called on this object, which hides
		// the dialog.
		tweenPanel.eventReceiver=this.gameObject;
		tweenPanel.callWhenFinished="hideCurrentModel";
	}
	
	
	/// <summary>
	/// Fills the labels only when the response is non-empty, has code 0 and carries toy data. Any
	/// other case leaves the labels as they are and loads no model.
	/// </summary>
	public void loadToy() {
		WeltelixAPI.MyToy.getToy(mToyId,
	    new RPC.Callback(
				null, 				//= null
				delegate (String res,System.Net.WebHeaderCollection headers) {						
			 		if (res != null && res.Length > 0) {				
						ResultTemplate<Toy> result = JsonUtil.DeserializeObject<ResultTemplate<Toy>>(res);
						if (result != null) {
							if (result.code == 0) {								
								mToy=result.data;
								
								if(mToy!=null)
								{
									NGUIUtil.setLblContent(toyNameObj,mToy.name);
									NGUIUtil.setLblContent(toyPriceObj,""+mToy.price.Value);
									if(account!=null)
									{
										// Shows the account's balance1 as the silver total;
										// disableTips later adds sale proceeds to this label.
										NGUIUtil.setLblContent(totalSilverObj,""+account.balance1);
									}
									showToyModel(mToy.assetUrl);
								}
							}
						}
					}
				}));
	}
	
	/// <summary>
	/// Instantiates the bundle's main asset under the Toy3D/Orc Pivot/Orc path of this dialog. If
	/// the instance is missing, it stops before touching toy3DParent.
	/// </summary>
	private void showToyModel(String assetUrl) {
		AssetBundleMgr.get(this.gameObject, 
							assetUrl, 
							null,
			new AssetBundleMgr.OnSuccess(
				delegate (string url, AssetBundle bundle, object tag) {
					GameObject modelInBundle = Instantiate(bundle.mainAsset) as GameObject;
					if (modelInBundle == null ||
						modelInBundle.transform == null) {
						return;
					}
					toy3DParent = this.gameObject.transform.FindChild("Toy3D").gameObject;
					GameObject orcPivot = toy3DParent.transform.FindChild("Orc Pivot").gameObject;
					GameObject orc = orcPivot.transform.FindChild("Orc").gameObject;
					// update layer
					UnityUtil.Visit(modelInBundle, 
						delegate (GameObject innerGo) {
							if (innerGo != null) {
								// Moves every descendant onto the "models" layer.
								innerGo.layer = LayerMask.NameToLayer("models");
							}
							return false;						
						});
									
					modelInBundle.transform.parent = orc.transform;
					modelInBundle.transform.localPosition = new Vector3(0, 0, 0);
					Quaternion rot = Quaternion.identity;
					rot.eulerAngles = new Vector3(0, 180, 0);
					// Turns the whole Toy3D parent 180 degrees about Y, not just the model.
					toy3DParent.transform.localRotation = rot;
					// Slot 4, which getClockwiseIndex comments as Boss, is scaled to 0.7. Every
					// other slot is scaled to 0.8.
					if(mIndex==4){
						modelInBundle.transform.localScale *= 0.7f;
					}else{
						modelInBundle.transform.localScale *= 0.8f;
					}

					Rigidbody rb = modelInBundle.GetComponent<Rigidbody>();
					// Makes any rigidbody kinematic and gravity-free so the model stays put while
					// AutoRotation spins it.
					if (rb != null) {
						rb.useGravity = false;
						rb.isKinematic = true;
					}
					AutoRotation ar = modelInBundle.AddComponent<AutoRotation>();
					ar.mEnable = true;

				    blackMaskFadeIn();
				}), 
			null);
	}
		
	/// <summary>
	/// Close and SlicedBack both only start the fade; the dialog hides when the fade ends.
	/// </summary>
	public void Close(){
		blackMaskFadeOut ();
    }
	
	public void SlicedBack(){
		blackMaskFadeOut ();
    }
	
	public void hideCurrentModel() {
		hideDialog();
	}
	
	/// <summary>
	/// Runs when the tip label's colour tween from sellToy finishes. It hides the panel and puts it
	/// back at its start position for the next sale. Then it adds the toy price to the shown total:
	/// a label of "120" with price 30 becomes 150. If the label doesn't parse, TryParse yields 0
	/// and the total becomes the price alone.
	/// </summary>
	public void disableTips() {
		if(mGOLblTips!=null)
		{
			mGOSellAnimPanel.SetActiveRecursively(false);
			mGOSellAnimPanel.transform.localPosition=new Vector3(0,-130,-888);
			NGUIUtil.setWidgetColor(mGOLblTips,new Color(255,255,255,255));
			NGUIUtil.setWidgetColor(mGOSprtSilverCoin,new Color(255,255,255,255));
			String total=NGUIUtil.getLabelValue(totalSilverObj);
			int totalNum=1;
			int.TryParse(total,out totalNum);
			totalNum+=(int)mToy.price;
			NGUIUtil.setLblContent(totalSilverObj,""+totalNum);
		}
	}
	
	public void sellToy()
	{
		// Refuses to sell the last copy or a missing one. Both refusals clear butFlag.
		if(mCount==1)
		{
			showToast("最后一个娃娃不能卖出","xiaoxiong_2");
			butFlag=false;
		}else if(mCount==0)
		{
			showToast("没有可卖出娃娃","xiaoxiong_2");
			butFlag=false;
		}else if(butFlag)
		{
			butFlag=false;
			int indexCock=getClockwiseIndex(mIndex);
			mGOSellAnimPanel.SetActiveRecursively(true);
			// The "+ price" label and the coin fade out over 0.5 s while the panel rises to y 200;
			// the label fade triggers disableTips.
			NGUIUtil.setLblContent(mGOLblTips,"+ "+(mToy==null?0:(int)mToy.price));
			TweenColor tweenColor = TweenColor.Begin(mGOLblTips, 0.5f, new Color(255,255,255,0));
			TweenColor tt=TweenColor.Begin(mGOSprtSilverCoin, 0.5f, new Color(255,255,255,0));
			TweenPosition tweenPosition = TweenPosition.Begin(mGOSellAnimPanel, 0.5f, new Vector3(0,200,-888));
			tweenColor.eventReceiver=this.gameObject;
			tweenColor.callWhenFinished="disableTips";		
			
			WeltelixAPI.MyToy.sellToy(mToyId,(int)mUserLevel.levelType,(int)mUserLevel.levelNum,indexCock,
					    new RPC.Callback(
							null, 				//= null
							delegate (String res,System.Net.WebHeaderCollection headers) {						
						 		if (res != null && res.Length > 0) {					
									Result result = JsonUtil.DeserializeObject<Result>(res);
									if (result != null) {
										if (result.code == 0) {
											// The level's count is keyed by the remapped index,
											// while the dialog's own mCount tracks this slot.
											mUserLevel.addToyCount(indexCock,-1);
											UserManager.updateAccount(null);
											UpdateCountDown.IconAnim();
											mCount--;
											mTarget.SendMessage("invalidate");
											butFlag=true;
											
										}
									}
								}
							}));
		}
	}
	
	public void exchangeAward() {
		if(mCount==0){
			showToast("没有可兑换的奖品","xiaoxiong_2");
		}else {
			// Needs both flags set by the OnStart queries. Until those responses arrive, and after
			// a failed one, the flags stay false and the profile prompt shows instead.
			if(isPhoneNum && isUserAddr) {
				//=================
				//exchang goods
				//===============
				
				int indexCock=getClockwiseIndex(mIndex);
				WeltelixAPI.MyToy.exchangeToy(mToyId,(int)mUserLevel.levelType,(int)mUserLevel.levelNum,indexCock,
						    new RPC.Callback(
								null, 				//= null
								delegate (String res,System.Net.WebHeaderCollection headers) {	
									Debug.Log("ExchangeResult: " + res);
							 		if (res != null && res.Length > 0) {					
										ResultTemplate<GoodItem> result = JsonUtil.DeserializeObject<ResultTemplate<GoodItem>>(res);
										if (result != null) {
											if (result.code == 0) {
												// update account for balance2 and sum toy vars
												UserManager.updateAccount(null);
												
												mUserLevel.addToyCount(indexCock,-1);
												mCount--;
												ShowToastAndParticleYanhua("恭喜，兑换成功");
												// Hides at once without the fade, so the celebration
												// is shown on mTarget rather than on this dialog.
												hideCurrentModel();
												mTarget.SendMessage("invalidate");
											} else if(result.msg != null && result.msg.Length > 0) {
												// A failed exchange shows the server's message when
												// one is given, and otherwise nothing.
												showToast(result.msg,"xiaoxiong_2");
											}
										}
									}
								}));
	
				
			}else {
				showToast("先去个人资料里补充手机号和领奖信息才行哦","xiaoxiong_2");
			}				
		}
	}
	
	/// <summary>
	/// Shows the toast on mTarget, then attaches the firework prefab to mTarget at the local origin
	/// with unit scale. The prefab is started and destroyed after 5 s.
	/// </summary>
	public void ShowToastAndParticleYanhua(String hint) {
		ScenesManager.showToast(mTarget,hint,4, new Vector3(0, 232.8671f, -200), "xiaoxiong_2");	
		GameObject prefab = Util.LoadPrefab("Prefab/NewUI/YanhuaPanel");
		prefab.transform.parent = this.mTarget.transform;
		prefab.transform.localPosition = new Vector3(0, 0, 0);
		prefab.transform.localScale = new Vector3(1, 1, 1);
		
		Yanhua yanhua = prefab.GetComponent<Yanhua>();
		yanhua.start();
		Destroy(prefab, 5);
	}
	
	public void getPhoneNum() {
		WeltelixAPI.User.getPhoneNum(
			new RPC.Callback(
				null, 				//= null
				delegate (String res,System.Net.WebHeaderCollection headers) {	
					Debug.Log("getPhoneNum:" + res);
					if (res != null && res.Length > 0) {					
						GetPhoneNumResult result = JsonUtil.DeserializeObject<GetPhoneNumResult>(res);
						if (result != null) {
							// Sets isPhoneNum only for code 0 with a phone number that passes
							// isPhone; no path resets it to false.
							if (result.code == 0 && result.data != null && result.data.phone != null && isPhone(result.data.phone)) {
								isPhoneNum = true;
							}
						}
					}
				}));
		
	}
	
	public void getUserdetail() {
		WeltelixAPI.User.getUserDetail(
			new RPC.Callback(
				null, 				//= null
				delegate (String res,System.Net.WebHeaderCollection headers) {	
					Debug.Log("getUserDetail:" + res);
					if (res != null && res.Length > 0) {					
						ResultTemplate<UserDetail> result = JsonUtil.DeserializeObject<ResultTemplate<UserDetail>>(res);
						if (result != null) {
							UserDetail detail;
							if (result.code == 0) {
								detail = result.data;
								// The address flag needs both a non-empty name and a non-empty
								// addr in the returned detail.
								if (detail != null && detail != null
									&& detail.name!=null&&detail.name.Length>0
									&& detail.addr != null && detail.addr.Length > 0) {
									isUserAddr = true;
								}
							}
						}
					}
				}));
	}
	
	public bool isPhone(String str) {
		if(str==null||str.Length==0)
			return false;
		// Accepts exactly 11 digits, starting with 1 and then a digit from 3 to 9. "13912345678"
		// passes; "12912345678" and "1391234567" fail.
		return System.Text.RegularExpressions.Regex.IsMatch(str,"^1[3-9][0-9]{9}$");
    }
	
	public void setTarget(GameObject target)
	{
		mTarget=target;
	}
	
	public void setCount(int pCount)
	{
		mCount=pCount;
	}
	
	public void setToyId(int pToyId)
	{
		mToyId=pToyId;
	}
	
	public void setIndex(int index)
	{
		mIndex=index;
	}
	
	public void setUserLevel(UserLevel userLevel)
	{
		mUserLevel=userLevel;
	}
	
	public void setBoss(bool boss)
	{
		isBoss=boss;
	}
	
	public delegate bool Visitor(GameObject go);
	private static UnityUtil.Visitor pt;
	
	
	/// <summary>
	/// Converts a shelf slot (0–8, rows of three) to the number sent to the server. It walks the
	/// grid's border clockwise from the top-left, then ends at the centre: 0→0, 1→1, 2→2, 5→3, 8→4,
	/// 7→5, 6→6, 3→7, 4→8. Any other input returns 0.
	/// </summary>
	private int getClockwiseIndex (int pIndex)
	{
		int indexCock=0;//传给服务器的
		switch(pIndex)
		{
		//tanZhu
		case 0:
			indexCock=0;
			break;
		//eSha
		case 1:
			indexCock=1;
			break;
		//mengGu
		case 2:
			indexCock=2;
			break;
		//shanHu
		case 3:
			indexCock=7;
			break;
		//Boss
		case 4:
			indexCock=8;
			break;
		//HaiXiao
		case 5:
			indexCock=3;
			break;
		//XueLiPao
		case 6:
			indexCock=6;
			break;
		//JinLu
		case 7:
			indexCock=5;
			break;
		//BoShi
		case 8:
			indexCock=4;
			break;
		}
		return indexCock;
	}
}
