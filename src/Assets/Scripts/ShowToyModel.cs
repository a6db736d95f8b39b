/*
 * Shows a popup for one toy of a user level: its 3D model, stars, price, owned count and
 * silver-coin balance, with a button to sell one copy. If setToyModel supplied a model, OnUpdate
 * just places it. Otherwise it fetches the toy by toyId, fills the labels and loads the model from
 * an asset bundle. A sale calls the sell API, updates the count locally and in the UserLevel, then
 * plays a coin animation. Closing returns to the view from setBackToDialog or hides the dialog,
 * broadcasting a list refresh after a sale.
 */
using UnityEngine;

/**
 * 功能描述：成员界面上点击一个等级下点击一个物品后展示此物品详细
 **/
public class ShowToyModel : ScenesBase {
	/// <summary>
	/// Supplies the view to show again when this popup closes; returning null hides the dialog
	/// instead.
	/// </summary>
	public delegate GameObject BackToDialog();
	public delegate UITweener DoAnim(GameObject go);
	
	private const string mStarNormal = "15";
	private const string mStarDim = "16";
	
	public GameObject mGOParent;
	public GameObject mGOBtn;
	public GameObject mGOLblMoney;
	public GameObject mGOLblPrice;
	public GameObject mGOLoading;
	public GameObject mGOLblNum;
	public GameObject mGOStarsPanel;
	public GameObject[] mGOStars = new GameObject[5];

	private bool mUpdate = true;
	private bool mCanSell = true;
	
	private GameObject mModel = null;
	public  string modelUrl;
	public int? toyId;
	public int index;
	public DoAnim showAnim;
	public DoAnim hideAnim;

	private Toy mToy = null;
	private UserLevel mUserLevel = null;
	private int mToyCount;

	private bool mSelled;
	/// <summary>
	/// Balance shown after the sell animation: read from the account when the toy loads, then
	/// raised by each sale's price.
	/// </summary>
	private long mAccountMoney = 0;
	
	public GameObject mAnimPanel;
	public GameObject mGOAnimLblTips;
	public GameObject mGOAnimSprtSilverCoin;
	
	private BackToDialog mBackToDialog;



	public void setBackToDialog(BackToDialog backDialog)
	{
		mBackToDialog = backDialog;
	}
	
	public void setUserLevel(UserLevel lvl)
	{
		mUserLevel = lvl;
	}

	public void setToyModel(GameObject model)
	{
		mModel=model;
		if(mModel!=null){
			mModel.transform.parent=mGOParent.transform;
			mModel.transform.localPosition = new Vector3(0f,0,0);
		}
	}
	
	public override void OnStart()
	{
		mAnimPanel.SetActiveRecursively(false);
		setStartsUnVisiable();
	}

	public override void OnUpdate()
	{
		if (mUpdate)
		{
			if (mUserLevel != null)
			{
				int? count = mUserLevel.getToyCount(index);
				mToyCount = count == null ? 0 : (int)count;
			}
			else
			{
				mToyCount = 0;
			}
			
			// Without a model or a toyId, mUpdate stays set and this block runs again on the next
			// update.
			if (mModel != null)
			{
				showModel();
				mUpdate = false;
			}
			else if (toyId != null)
			{
				WeltelixAPI.MyToy.getToy((int)toyId, new RPC.Callback(
			
				(RPC.OnSuccess)((res, headers) =>
				{ 
					if (res != null && res.Length > 0)
					{
						ResultTemplate<Toy> result = JsonUtil.DeserializeObject<ResultTemplate<Toy>>(res);
						if (result != null)
						{
							if (result.code == 0)
							{
								mToy = result.data;
								if (mToy != null)
								{
									mAccountMoney = UserManager.getAccount().balance1 == null ? 0 : (long)UserManager.getAccount().balance1;
									NGUIUtil.setLblContent(mGOLblMoney, "" + mAccountMoney);
									setStars(mToy.star == null ? 0 : (int)mToy.star);
									string price = "" + (mToy.price == null ? 0 : (int)mToy.price);
									NGUIUtil.setLblContent(mGOLblPrice, price + "银币");
									NGUIUtil.setLblContent(mGOLblNum, mToyCount+"个");
									NGUIUtil.setLblContent(mGOAnimLblTips, "+ "+price);
									
									// The bundle's main asset is instantiated as the model; a null
									// bundle or asset leaves the loading indicator showing.
									AssetBundleMgr.get(gameObject, mToy.assetUrl, null,
	
									(url, bundle, tag) =>
									{ 
										if (bundle != null)
										{
											GameObject m = Instantiate(bundle.mainAsset) as GameObject;
											if (m != null)
											{
												mModel = m;
												
												showModel();
											}
										}
									},
									null
									);
								}
							}
						}
					}
				})
				
				));
				
				// Cleared right after the request is sent, so the toy is fetched only once; the
				// model appears later, when the bundle loads.
				mUpdate = false;
			}
		}
	}
	
	//设置体验度不可见
	private void setStartsUnVisiable(){
		if(mGOStarsPanel.active){
			mGOStarsPanel.SetActiveRecursively(false);
		}
	}
	
	//设置体验度
	private void setStars(int lvl)
	{
		if(!mGOStarsPanel.active){
			mGOStarsPanel.SetActiveRecursively(true);
		}
		
		for (int i = 0; i < 5; i++)
		{
			// Stars up to and including lvl use mStarNormal: lvl 2 fills stars 0, 1 and 2 and dims
			// 3 and 4, so lvl 0 still fills one star.
			if (i <= lvl)
			{
				NGUIUtil.setSpriteContent(mGOStars[i], mStarNormal);
			}
			else
			{
				NGUIUtil.setSpriteContent(mGOStars[i], mStarDim);
			}
		}
	}
	
	//放置娃娃模型
	private void showModel()
	{
		if (mGOLoading != null)
		{
			mGOLoading.SetActiveRecursively(false);
		}
		
		mModel.transform.parent = mGOParent.transform;
		
		// Strips every Rigidbody under the parent so physics does not move the displayed model.
		removeRigidbody(mGOParent);

		mModel.transform.localPosition = new Vector3(0, 0, 0);
		// Turns the model 180° about its Y axis, then scales it to 0.7 of its current scale.
		mModel.transform.RotateAroundLocal(new Vector3(0, 1, 0), 180);//设置不同方向展示
		mModel.transform.localScale *= 0.7f;

		NGUIUtil.updateLayers(mGOParent, mGOParent.layer);
			
		if (showAnim != null)
		{
			showAnim(mGOParent);
		}
	}
	
	//通知界面刷新
	public void InvalidateList () {
		if (mSelled) {
			NGUITools.Broadcast("InvalidateAllList");
		}
	}
	
	//删除rigidbody
	private void removeRigidbody(GameObject go)
	{
		if (go != null)
		{
			UnityUtil.Visit(go, (goo) =>
			{
				if (goo != null)
				{
					Rigidbody rg = goo.GetComponent<Rigidbody>();
					if (rg != null)
					{
						Destroy(rg);
					}
				}
				return false;
			});
		}
	}
	
	//点击布景（黑色背景）
	public void backgroundClicked()
	{
		if (hideAnim != null)
		{
			UITweener t = hideAnim(mGOParent);
			// When the hide tween finishes, it calls close on this object by name.
			t.eventReceiver = gameObject;
			t.callWhenFinished = "close";
		}
		else
		{
			close();
		}
	}
	
	//关闭娃娃信息浮框
	private void close()
	{
		GameObject view = null;
		if (mBackToDialog != null)
		{
			view = mBackToDialog();
		}
		
		if (view != null)
		{
			showDialog(view);
		}
		else
		{
			InvalidateList();
			hideDialog();
		}
	}
	
	//点击卖(消费)按钮
	public void BtnClicked()
	{
		Debug.Log("OnBtnClicked");
		
		// The user must keep at least one copy, so counts of 0 and 1 are refused with a toast
		// before any request.
		if (mToyCount <= 0)
		{
			
			ScenesManager.showToast("您貌似没有这个娃娃呢～","xiaoxiong_2");
			return;
		}
		if (mToyCount == 1){
			ScenesManager.showToast("最后一个娃娃不能卖出～","xiaoxiong_2");
			return;
		}
		// mCanSell blocks a second sale while one is pending; it is cleared on start and restored
		// in finally, on failure and on cancel.
		if(mCanSell == false || mToy == null){
			return;
		}
		
		// Needs mUserLevel to be set, since its level type and number are sent along with the toy
		// id and slot index.
		WeltelixAPI.MyToy.sellToy(
				mToy.id.Value, mUserLevel.levelType.Value, mUserLevel.levelNum.Value, index, 
				new RPC.Callback(
			
			() =>{ //on_start
				mCanSell = false;
			},
			
			(res, header) => //on_success
				{ 
					try
					{
						if (res != null && res.Length > 0)
						{
							Result result = JsonUtil.DeserializeObject<Result>(res);
							if (result != null)
							{
								if (result.code == 0)
								{
									mToyCount--;
									mUserLevel.addToyCount(index, -1);
									NGUIUtil.setLblContent(mGOLblNum, mToyCount+"个");
								
									UserManager.updateAccount(null);
									// The price is added to the local balance at once, but the
									// label shows the new total only when hideSellAnim runs.
									int price = mToy == null ? 0 : (int)mToy.price;
									mAccountMoney += price;
									doSellAnim(price);
									mSelled = true;
								}
							}
						}
					}
					finally
					{
						mCanSell = true;
					}
				}, 
				(msg)=>{ //on_failure
					mCanSell = true;
				},
				()=>{ //on_cancelled
					mCanSell = true;
				}
			)
		);
	}
	
	public void doSellAnim(int price){
		if(mAnimPanel != null){
			NGUIUtil.setWidgetColor(mGOAnimLblTips,new Color(255,255,255,1));
			NGUIUtil.setWidgetColor(mGOAnimSprtSilverCoin,new Color(255,255,255,1));
			
			// The panel starts at y -670 and rises to -200 over one second while the tip and coin
			// sprite fade out; meanwhile the money label counts up by price.
			NGUIUtil.setWidgetLocalPosition(mAnimPanel,new Vector3(0,-670,-888));
			mAnimPanel.SetActiveRecursively(true);
			
			TweenColor twee0=TweenColor.Begin(mGOAnimLblTips,1f,new Color(255,255,255,0));
			TweenColor.Begin(mGOAnimSprtSilverCoin,1f,new Color(255,255,255,0));
			TweenPosition twee2=TweenPosition.Begin(mAnimPanel,1f,new Vector3(0,-200,-888));
			TweenCount.Begin (mGOLblMoney, 1f, price, "");
			
			twee0.eventReceiver=gameObject;
			// When the tip fade finishes, the panel is hidden and the final balance is written to
			// the money label.
			twee0.callWhenFinished="hideSellAnim";
		}
	}
	
	public void hideSellAnim(){
		mAnimPanel.SetActiveRecursively(false);
		NGUIUtil.setLblContent (mGOLblMoney, ""+mAccountMoney);
	}
	
}
