/*
 * Drives one store tile for a GoodItem. Start finds the tile's child widgets and fills in the icon
 * and price label once. OnClick sends a click down a purchase path chosen by the item's numeric
 * type. The three setters must run before Start and before any click, because both read the fields
 * those setters fill. When the InStoreGold owner has a level catcher object, several click paths
 * pass the item to that object by SendMessage instead of opening a dialog of their own.
 */
using UnityEngine;
using System;
using System.Timers;
using System.Xml.Serialization;
public class GoldGoodsItem : MonoBehaviour
{	
	/// <summary>
	/// Filled by setGoodItem. While it is null, Start leaves the tile as the prefab built it and
	/// OnClick ignores clicks.
	/// </summary>
	private GoodItem mGoodItem;
	private GameObject name;
	private GameObject icon;
	private GameObject mark;
	private GameObject moneyIcon;
	private GameObject show;
	private GameObject locked;
	private GameObject boom;
	private GameObject loding;
	/// <summary>
	/// Must carry a StorePayment component. OnClick fetches that component for every non-null item
	/// before it branches, so a null here throws on any click, not only on type 1.
	/// </summary>
	private GameObject mGameObject;
	/// <summary>
	/// Keeps the population in Start to a single run; it is cleared at the end of that work.
	/// </summary>
	private bool mUpdate = true;
	/// <summary>
	/// Optional owner. When it, or its level catcher object, is null, clicks open their own dialogs
	/// instead of forwarding the item.
	/// </summary>
	private InStoreGold myself;
	public void setMyself(InStoreGold p){
		myself = p;
	}
	public void setGoodItem(GoodItem goodItem)
	{
		mGoodItem = goodItem;
	}
	public void setGameObject(GameObject pGameObject){
		mGameObject = pGameObject;
	}
	
	public void OnClick() {
		if(mGoodItem != null){	
			// Records the click with the user id, item type and item id before any purchase path
			// runs, so a click is recorded even when a later check fails.
			WeltelixAPI.Statistic.onClickGood(UserManager.getUser ().id.Value,mGoodItem.type.Value,mGoodItem.id.Value,null);	
			StorePayment sp = mGameObject.GetComponent<StorePayment>();				
			// Type 1 pays through StorePayment.paySilver with the item id and its good value; no
			// balance check is made here.
			if(mGoodItem.type == 1){//礼包
				sp.paySilver(mGoodItem.id.Value, mGoodItem.good.Value);
			}		
			else if(mGoodItem.type == 0){//金币
				//判断使用是92Dialog 还是91 
				if(myself == null || myself.getGOLevelCatcherObj()==null){
					// With no level catcher, the item goes to a freshly instantiated payment
					// dialog prefab, which ScenesManager.switchDialogItem then shows.
					if(isPlatform91() ){//判断是否是91 渠道
						Debug.Log("android pay isPlatform91");	
						GameObject pay_gray = Instantiate(Resources.Load("Prefab/NewUI/PayFor91Dialog")) as GameObject;
						PayFor91 paydialog91 = pay_gray.GetComponent<PayFor91>();
						paydialog91.setGoodItem(mGoodItem);
						ScenesManager.switchDialogItem(pay_gray);
					}				
					else{
						GameObject pay_gray = Instantiate(Resources.Load("Prefab/NewUI/PaymentDialog")) as GameObject;
						PaymentDialog paydialog = pay_gray.GetComponent<PaymentDialog>();
						paydialog.setGoodItem(mGoodItem);
						ScenesManager.switchDialogItem(pay_gray);
					}
				}else{
					// Unity's SendMessage with its default options logs an error if no component
					// on the catcher has a PayGoldCallBack method.
					myself.getGOLevelCatcherObj().SendMessage("PayGoldCallBack",mGoodItem);
				}
			}
			else if(mGoodItem.type == 3){
				if(myself == null || myself.getGOLevelCatcherObj()==null){
					GameObject feedBackObj = Instantiate(Resources.Load("Prefab/NewUI/FeedbackByGold")) as GameObject;
					FeedbackByGold feedback = feedBackObj.GetComponent<FeedbackByGold>();
					feedback.setGoodItem(mGoodItem);
					ScenesManager.switchDialogItem(feedBackObj);
				}else{
					myself.getGOLevelCatcherObj().SendMessage("ShowDialogCallBack",mGoodItem);
				}
			}else if(mGoodItem.type==4){
				Account mAccount = UserManager.getAccount();
				// The price is checked against the locally cached balance0. Only when balance0 is
				// at least the price does payProp reach the server; otherwise a toast reports too
				// little gold and a failed key purchase.
				if (mAccount.balance0.Value < mGoodItem.price.Value) {
					ScenesManager.showToast(this.gameObject, "金币不足，购买宝箱钥匙失败", 3, new Vector3(0, 0, 0), "xiaoxiong_2");
				} else {
					payProp(mGoodItem.id.Value);
				}				
			}else if(mGoodItem.type==5){
				//判断使用是92Dialog 还是91 
				if(myself == null || myself.getGOLevelCatcherObj()==null){
					if(isPlatform91() ){//判断是否是91 渠道
						Debug.Log("android pay isPlatform91");	
						GameObject pay_gray = Instantiate(Resources.Load("Prefab/NewUI/PayFor91Dialog")) as GameObject;
						PayFor91 paydialog91 = pay_gray.GetComponent<PayFor91>();
						paydialog91.setGoodItem(mGoodItem);
						ScenesManager.switchDialogItem(pay_gray);
					}				
					else{
						GameObject pay_gray = Instantiate(Resources.Load("Prefab/NewUI/PaymentDialog")) as GameObject;
						PaymentDialog paydialog = pay_gray.GetComponent<PaymentDialog>();
						paydialog.setGoodItem(mGoodItem);
						ScenesManager.switchDialogItem(pay_gray);
					}
				}else{
					myself.getGOLevelCatcherObj().SendMessage("PayGoldCallBack",mGoodItem);
				}
			}else if(mGoodItem.type==6){
				if(myself == null || myself.getGOLevelCatcherObj()==null){
					// With a null descUrl nothing happens. Otherwise the user id is appended as a
					// query parameter: "page" becomes "page?userId=42", and "page?a=1" becomes
					// "page?a=1&userId=42".
					if(mGoodItem.descUrl!=null){
						if( mGoodItem.descUrl.IndexOf("?") != -1){
							Application.OpenURL(mGoodItem.descUrl+"&userId="+UserManager.getUser ().id.Value);
						}else{
							Application.OpenURL(mGoodItem.descUrl+"?userId="+UserManager.getUser ().id.Value);	
						}
						Debug.Log("mGoodItem:"+mGoodItem.descUrl);
					}
				}else{
					if(mGoodItem.descUrl!=null){
						if( mGoodItem.descUrl.IndexOf("?") != -1){
							Application.OpenURL(mGoodItem.descUrl+"&userId="+UserManager.getUser ().id.Value);
						}else{
							Application.OpenURL(mGoodItem.descUrl+"?userId="+UserManager.getUser ().id.Value);	
						}
						Debug.Log("mGoodItem:"+mGoodItem.descUrl);
					}				
				}
			}
			else if(mGoodItem.type==7){//购买会员				
				Account mAccount = UserManager.getAccount();
				// Same local balance check as type 4. Only after it passes is the item routed to a
				// PayVipDialog or to the level catcher.
				if (mAccount.balance0.Value < mGoodItem.price.Value) {
                    ScenesManager.showToast(this.gameObject, "金币不足，购买会员失败", 3, new Vector3(0, 0, 0), "xiaoxiong_2");
				} else {
					if(myself == null || myself.getGOLevelCatcherObj()==null){
						GameObject pay_gray = Instantiate(Resources.Load("Prefab/NewUI/PayVipDialog")) as GameObject;
						PayVipDialog payVobDialog = pay_gray.GetComponent<PayVipDialog>();
						// PayVipDialog takes the item through a public field rather than a setter.
						payVobDialog.goodItem = mGoodItem;
						ScenesManager.switchDialogItem(pay_gray);
					}else{						
						Debug.Log("payVip inner ..");						
						myself.getGOLevelCatcherObj().SendMessage("PayGoldCallBack",mGoodItem);
					}
				}					
			}		
		}
	}
	void Start()
	{
		// FindChild returns null for a missing child, so .gameObject would throw. The prefab must
		// contain all eight children under exactly these names.
		name = this.gameObject.transform.FindChild("name").gameObject;
		icon = this.gameObject.transform.FindChild("icon").gameObject;
		mark = this.gameObject.transform.FindChild("mark").gameObject;
		moneyIcon = this.gameObject.transform.FindChild("money_icon").gameObject;
		show = this.gameObject.transform.FindChild("show").gameObject;
		locked = this.gameObject.transform.FindChild("locked").gameObject;
		boom = this.gameObject.transform.FindChild("boom").gameObject;
		loding = this.gameObject.transform.FindChild("loding").gameObject;
		// The boom child is hidden even when no item has been set.
		boom.SetActiveRecursively(false);
		if(mUpdate && mGoodItem != null) {
			icon.transform.localPosition=new Vector3(1, 25, -1);
			// Only URLs containing ".png" or ".jpg" anywhere are fetched through ImageCache. Any
			// other URL, or none, goes straight to a bundled material chosen by type.
			if (mGoodItem.iconUrl!=null &&(mGoodItem.iconUrl.IndexOf(".png") !=-1 || mGoodItem.iconUrl.IndexOf(".jpg") !=-1)) {
				ImageCache.get(	this.gameObject,mGoodItem.iconUrl,(tt,obj)=>{
					// A null texture from the cache falls back to the same bundled materials as
					// the no-URL branch. The path is built from good, so type 0 with good 10 loads
					// "Textures/UI/Store/gold_10Material".
					if(null==tt){						
						if(mGoodItem.type==0 || mGoodItem.type==1){
							loding.SetActiveRecursively(false);
							NGUIUtil.setTextureContentAsMaterial (icon, "Textures/UI/Store/gold_"+mGoodItem.good+"Material");
						}
						if(mGoodItem.type==3){//诤言
							loding.SetActiveRecursively(false);
							NGUIUtil.setTextureContentAsMaterial (icon, "Textures/UI/Store/gold_freeMaterial");
						}
						if(mGoodItem.type==5){
							loding.SetActiveRecursively(false);
							NGUIUtil.setTextureContentAsMaterial (icon, "Textures/UI/Store/vip_"+mGoodItem.good+"Material");
						}
						if(mGoodItem.type==6){
							loding.SetActiveRecursively(false);
							NGUIUtil.setTextureContentAsMaterial (icon, "Textures/UI/Store/gold_freeMaterial");
						}
						if(mGoodItem.type==7){//购买vip材料会员
							loding.SetActiveRecursively(false);
							NGUIUtil.setTextureContentAsMaterial (icon, "Textures/UI/Store/vip_"+mGoodItem.good+"Material");
						}
					}else{
						loding.SetActiveRecursively(false);
						// A fetched texture replaces the icon, and the loading indicator is hidden
						// first.
						NGUIUtil.setTextureContentAsMakePixel (icon, tt);
					}							
				});
			}else{
				if(mGoodItem.type==0 || mGoodItem.type==1){
					loding.SetActiveRecursively(false);
					NGUIUtil.setTextureContentAsMaterial (icon, "Textures/UI/Store/gold_"+mGoodItem.good+"Material");
				}
				if(mGoodItem.type==3){//诤言
					loding.SetActiveRecursively(false);
					NGUIUtil.setTextureContentAsMaterial (icon, "Textures/UI/Store/gold_freeMaterial");
				}
				if(mGoodItem.type==5){
					loding.SetActiveRecursively(false);
					NGUIUtil.setTextureContentAsMaterial (icon, "Textures/UI/Store/vip_"+mGoodItem.good+"Material");
				}
				if(mGoodItem.type==6){
					loding.SetActiveRecursively(false);
					NGUIUtil.setTextureContentAsMaterial (icon, "Textures/UI/Store/gold_freeMaterial");
				}
				if(mGoodItem.type==7){//购买vip材料会员
					loding.SetActiveRecursively(false);
					NGUIUtil.setTextureContentAsMaterial (icon, "Textures/UI/Store/vip_"+mGoodItem.good+"Material");
				}
			}
			// Type 0 has two price layouts. The first right-aligns the price label at x -12 with a
			// wide 55x21 icon to its right. The second puts the label at x 2 with a small icon to
			// its left at x -15.
			if(mGoodItem.type == 0) {	
				if(isPlatform91()){//91 渠道 使用大头针
					name.transform.localPosition =new Vector3( -12, -80, -1);
					name.transform.localScale=new Vector3(28, 28, 0);
					UILabel shopname=name.GetComponent<UILabel>();
					shopname.pivot=UIWidget.Pivot.Right;
					NGUIUtil.setLblContent (name, mGoodItem.price.ToString());
					moneyIcon.transform.localPosition =new Vector3( 23, -80, -1);
					moneyIcon.transform.localScale=new Vector3(55, 21, 0);
					NGUIUtil.setSpriteContentNotPerfect (moneyIcon, "nd_55x21");
				}else{									
					name.transform.localPosition = new Vector3(2, -80, -1);
					name.transform.localScale=new Vector3(28, 28, 0);
					NGUIUtil.setLblContent (name, mGoodItem.price.ToString());
					moneyIcon.transform.localPosition =new Vector3( -15, -80, -1);
					moneyIcon.transform.localScale=new Vector3(19, 24, 0);
					NGUIUtil.setSpriteContentNotPerfect (moneyIcon, "rmb26x26");
				}
			} 
			
			// Type 1 shows its price with the silver_37x38 sprite scaled to 28x28.
			if(mGoodItem.type == 1) {
				name.transform.localPosition = new Vector3(2, -80, -1);
				name.transform.localScale=new Vector3(28, 28, 0);
				NGUIUtil.setLblContent (name, mGoodItem.price.ToString());				
				moneyIcon.transform.localPosition =new Vector3( -15, -80, -1);
				moneyIcon.transform.localScale=new Vector3(28, 28, 0);
				NGUIUtil.setSpriteContentNotPerfect (moneyIcon, "silver_37x38");
			}
			// Types 3 and 6 show the item's name, centred at x 0, instead of a price, and they
			// hide the currency icon.
			if(mGoodItem.type == 3) {
				name.transform.localPosition = new Vector3(0, -80, -1);//与其他不同处理
				UILabel shopname=name.GetComponent<UILabel>();
				shopname.pivot=UIWidget.Pivot.Center;
				NGUIUtil.setLblContent (name, mGoodItem.name);				
				moneyIcon.SetActiveRecursively(false);
			}
			
			// Type 4 uses the same label and icon placement as the second type 0 layout.
			if(mGoodItem.type == 4) {
				name.transform.localPosition = new Vector3(2, -80, -1);
				name.transform.localScale=new Vector3(28, 28, 0);
				NGUIUtil.setLblContent (name, mGoodItem.price.ToString());				
				moneyIcon.transform.localPosition =new Vector3( -15, -80, -1);
				moneyIcon.transform.localScale=new Vector3(19, 24, 0);
				NGUIUtil.setSpriteContentNotPerfect (moneyIcon, "rmb26x26");
			}			
			if(mGoodItem.type == 5) {
				if(isPlatform91()){//91 渠道 使用大头针
					name.transform.localPosition =new Vector3( -12, -80, -1);
					name.transform.localScale=new Vector3(28, 28, 0);
					UILabel shopname=name.GetComponent<UILabel>();
					shopname.pivot=UIWidget.Pivot.Right;
					NGUIUtil.setLblContent (name, mGoodItem.price.ToString());
					moneyIcon.transform.localPosition =new Vector3( 23, -80, -1);
					moneyIcon.transform.localScale=new Vector3(55, 21, 0);
					NGUIUtil.setSpriteContentNotPerfect (moneyIcon, "nd_55x21");
				}else{									
					name.transform.localPosition = new Vector3(2, -80, -1);
					name.transform.localScale=new Vector3(28, 28, 0);
					NGUIUtil.setLblContent (name, mGoodItem.price.ToString());
					moneyIcon.transform.localPosition =new Vector3( -15, -80, -1);
					moneyIcon.transform.localScale=new Vector3(19, 24, 0);
					NGUIUtil.setSpriteContentNotPerfect (moneyIcon, "rmb26x26");
				}
			}
			if(mGoodItem.type == 6) {//网页
				name.transform.localPosition = new Vector3(0, -80, -1);//与其他不同处理
				UILabel shopname=name.GetComponent<UILabel>();
				shopname.pivot=UIWidget.Pivot.Center;
				NGUIUtil.setLblContent (name, mGoodItem.name);				
				moneyIcon.SetActiveRecursively(false);
			}
			// The first type 7 layout does not move the name label, so it keeps the position it
			// had in the prefab.
			if(mGoodItem.type == 7) {				
				if(isPlatform91()){//91 渠道 使用大头针					
					name.transform.localScale=new Vector3(28, 28, 0);
					UILabel shopname=name.GetComponent<UILabel>();
					shopname.pivot=UIWidget.Pivot.Right;
					NGUIUtil.setLblContent (name, mGoodItem.price.ToString());
					moneyIcon.transform.localPosition =new Vector3( 23, -80, -1);
					moneyIcon.transform.localScale=new Vector3(55, 21, 0);
					NGUIUtil.setSpriteContentNotPerfect (moneyIcon, "coin_55x21");
				}else{									
					name.transform.localPosition = new Vector3(2, -80, -1);
					name.transform.localScale=new Vector3(28, 28, 0);
					NGUIUtil.setLblContent (name, mGoodItem.price.ToString());
					moneyIcon.transform.localPosition =new Vector3( -15, -80, -1);
					moneyIcon.transform.localScale=new Vector3(28, 28, 0);
					NGUIUtil.setSpriteContentNotPerfect (moneyIcon, "gold_37x38");
				}
			}
			// Each overlay gets the "kb" sprite and is then hidden, so it is ready if another
			// component shows it later.
			NGUIUtil.setSpriteContent (locked, "kb");
			NGUIUtil.setSpriteContent (mark, "kb");
			NGUIUtil.setSpriteContent (show, "kb");
			mark.SetActiveRecursively(false);
			show.SetActiveRecursively(false);
			locked.SetActiveRecursively(false);
			mUpdate = false;
		}
	}
	/// <summary>
	/// Asks the server to buy the item. Only a non-empty response that deserializes to a Result
	/// with code 0 counts as success. A null or empty body, a failed parse, a non-zero code or the
	/// error callback all show the same failure toast.
	/// </summary>
	void payProp(int goodsId){
		WeltelixAPI.PropShop.payProp(goodsId,
			new RPC.Callback(null,
		    (res, headers) => {
				Debug.Log("payProp:"+res);
				if(res != null && res.Length > 0){
					Result result = JsonUtil.DeserializeObject<Result>(res);
					if (result != null) {
				    	// The account is refreshed before the success toast, so the cached
				    	// balance0 used by later balance checks reflects the purchase.
				    	if(result.code == 0){			
							//刷新账户
							UserManager.updateAccount(null);		
							
				    		ScenesManager.showToast(this.gameObject, "恭喜，获得宝箱钥匙一枚", 3, new Vector3(0, 0, 0), "xiaoxiong");
						}else{
							ScenesManager.showToast(this.gameObject, "获取宝箱钥匙失败", 3, new Vector3(0, 0, 0), "xiaoxiong_2");
						}
					}else{
						ScenesManager.showToast(this.gameObject, "获取宝箱钥匙失败", 3, new Vector3(0, 0, 0), "xiaoxiong_2");
					}
				}else{
					ScenesManager.showToast(this.gameObject, "获取宝箱钥匙失败", 3, new Vector3(0, 0, 0), "xiaoxiong_2");
				}			    	
			},
			(msg) =>{
				// A transport-level failure gives the same toast as a refused purchase, so the
				// user cannot tell them apart.
				ScenesManager.showToast(this.gameObject, "获取宝箱钥匙失败", 3, new Vector3(0, 0, 0), "xiaoxiong_2");
			},
			() => {}));
	}
	
	/*购买会员添加接口*/
	void payVip(GoodItem goodItem){
		// Follows the same success and failure rules as payProp, but the success toast names the
		// membership the item grants.
		WeltelixAPI.PropShop.payVip(goodItem.id.Value,
			new RPC.Callback(null,
		    (res, headers) => {
				Debug.Log("payVip:"+res);
				if(res != null && res.Length > 0){
					Result result = JsonUtil.DeserializeObject<Result>(res);
					if (result != null) {
				    	if(result.code == 0){
							//刷新账户
							UserManager.updateAccount(null);	
							// good 1, 10 and 100 map to the three membership labels; any other
							// value leaves the label blank in the toast.
							string vipType=string.Empty;
							if(goodItem.good.Value==1){
								vipType="体验会员";
							}
							if(goodItem.good.Value==10){
								vipType="包月会员";
							}
							if(goodItem.good.Value==100){
								vipType="终身会员";
							}													
				    		ScenesManager.showToast(this.gameObject, "恭喜你，成为"+vipType, 3, new Vector3(0, 0, 0), "xiaoxiong");
						}else{
							ScenesManager.showToast(this.gameObject, "购买会员失败", 3, new Vector3(0, 0, 0), "xiaoxiong_2");
						}
					}else{
						ScenesManager.showToast(this.gameObject, "购买会员失败", 3, new Vector3(0, 0, 0), "xiaoxiong_2");
					}
				}else{
					ScenesManager.showToast(this.gameObject, "购买会员失败", 3, new Vector3(0, 0, 0), "xiaoxiong_2");
				}			    	
			},
			(msg) =>{
				ScenesManager.showToast(this.gameObject, "购买会员失败", 3, new Vector3(0, 0, 0), "xiaoxiong_2");
			},
			() => {}));
	}
	private bool isPlatform91(){
		bool mBoolean=false;
		mBoolean = false;
		return mBoolean;
	}
}
