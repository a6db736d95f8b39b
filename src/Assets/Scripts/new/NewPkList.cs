/*
 * Shows the PK catchers from PKManager as a carousel with one card at a time, moved by left and
 * right buttons that wrap around the list. OnUpdate polls until the list is available, then builds
 * the first card and the bottom panel with the account balances and win/lose counts. Each move
 * spawns the next card 640 units off-screen and tweens both cards; switchAnimEnd then destroys the
 * old card. mLeftRight blocks further moves until that callback runs. playClick finds the shown
 * card by name, asks the server for a match and then switches to the match screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NewPkList : ScenesBase {


    public const string NEW_PK_ITEM = "Prefab/NewUI/NewPkItem";
	//显示PK的列表
	public GameObject mGOListMachine;
	/// <summary>
	/// Cleared only once PKManager returns a non-null list, so OnUpdate tries again every frame
	/// until then.
	/// </summary>
	private bool mUpdate = true;
	/// <summary>
	/// Gate for the carousel: false from the moment a slide starts until switchAnimEnd runs, so
	/// taps during a slide are ignored.
	/// </summary>
	private bool mLeftRight = true;


	public GameObject mGOBtnNextLeft;
	public GameObject mGOBtnNextRight;
	
	
	public GameObject mGOCurrentItem;
	public GameObject mGONextItem;

	public GameObject goldLabel;
	public GameObject silverLabel;
	public GameObject winLabel;
	public GameObject loseLabel;
	public List<NewPkCatcher> pkList =new List<NewPkCatcher>();
	/// <summary>
	/// Index in pkList of the card being shown or slid in; the wrap logic keeps it in 0..Count-1.
	/// </summary>
	private int currentIndex = 0;

	public GameObject mGOBottomPanel;


	private Vector2 first=Vector2.zero;
	private Vector2 second=Vector2.zero;

	/// <summary>
	/// Set by NewPkMatch when it opens; beforeSwitchAnimation then reshows the bottom panel after a
	/// delay and clears the flag.
	/// </summary>
	public static bool isBack=false;

	private Transform mListTrans;
	/// <summary>
	/// Caches the list container's transform on first use; cards are parented here, so their local
	/// positions are relative to it.
	/// </summary>
	public Transform listTrans{
		get{
			if(mListTrans == null){
				mListTrans = mGOListMachine.transform;
			}
			return mListTrans;
		}
	}
	
	public override void OnStart(){
		mGOBottomPanel.SetActiveRecursively(false);
	}
	public override void OnUpdate(){
		if(mUpdate){
			pkList = PKManager.getPKCatchers();
			if(pkList!=null){
				InitUI();
				mUpdate=false;
			}		
		}
	}
	
	/// <summary>
	/// Closes the socket client before leaving for the home screen.
	/// </summary>
	public override bool onBtnHomeClick (GameObject btn)
	{	
		Client.close();
		return base.onBtnHomeClick (btn);
	}



	public override void beforeSwitchAnimation ()
	{
		mGOBottomPanel.SetActiveRecursively(false);
		if(isBack)
		{
			StartCoroutine(InitUIYield());
			isBack=false;
		}
	}


	public void InitUI(){
		// Needs at least one catcher, since currentIndex starts at 0 and is used directly as the
		// index.
		NewPkCatcher pkCatcher = pkList[currentIndex];
		mGOCurrentItem = setChild(pkCatcher,new Vector3(0,0, 0));
		Debug.Log("================================== "+pkList.Count);
		setDirectionBtnAble(true);	
		InitBottomUI();
		// The bottom panel is filled now but made visible only one second later by InitUIYield.
		StartCoroutine(InitUIYield());
	}	

	private void InitBottomUI(){
		Account account = UserManager.getAccount();
		UserPKInfo userPKInfo = UserManager.getUserPKInfo();
		NGUIUtil.setLblContent(goldLabel,account.balance0+string.Empty);		
		NGUIUtil.setLblContent(silverLabel,account.balance1+string.Empty);
		NGUIUtil.setLblContent(winLabel,userPKInfo.win+string.Empty);
		NGUIUtil.setLblContent(loseLabel,userPKInfo.lose+string.Empty);
	}
	
	/// <summary>
	/// Creates a card from the prefab at a local position under the list; the fixed name
	/// "NewPkItem" is what playClick searches for.
	/// </summary>
	private GameObject setChild(NewPkCatcher pkItem,Vector3 position){
		GameObject obj =Util.LoadPrefab(NEW_PK_ITEM);
		NewPkItem newPkItem = obj.GetComponent<NewPkItem>();
		if(newPkItem!=null){
			newPkItem.newPkCatcher = pkItem;
		}
		obj.name = "NewPkItem";
		obj.transform.parent = listTrans;
		obj.transform.localPosition = position;
		obj.transform.localScale = new Vector3(1,1,1);
		return obj;
	}

	/// <summary>
	/// Coroutine: waits one second of game time, then shows the bottom panel that OnStart and
	/// beforeSwitchAnimation hid.
	/// </summary>
	public IEnumerator InitUIYield(){
		yield return new WaitForSeconds(1);
		mGOBottomPanel.SetActiveRecursively(true);
	}
	
	private void setDirectionBtnAble(bool enable){
	}


	/// <summary>
	/// Puts target at x 740 and eases it to x 0 over time seconds, keeping y at -20.
	/// </summary>
	public UITweener showBottomAnimationRightIn(GameObject target,float time){
      	target.transform.localPosition = new Vector3(740, -20, 0);
		TweenPosition tween = TweenPosition.Begin(target, time, new Vector3(0, -20, 0));
		tween.method = UITweener.Method.EaseOut;
		tween.steeperCurves = true;
		return tween;
	}


	public void showNextLeft() {		
		if(mLeftRight){
			mLeftRight = false;
			//当前页是第一页，跳转到最后一页
			Debug.Log("showNextLeft "+currentIndex);
			// Wrap example: with 3 catchers at index 0, currentIndex becomes 3 and is
			// pre-decremented to 2, the last card.
			if(currentIndex <= 0){
				currentIndex = pkList.Count;
				NewPkCatcher pkItem = pkList[--currentIndex];
				// The new card starts one width to the left and slides in while the current card
				// moves right (direction 1).
				mGONextItem = setChild(pkItem, new Vector3(-640,0, 0));
				showSwitchAnim(1);
			}else{
				NewPkCatcher pkItem = pkList[--currentIndex];
				mGONextItem = setChild(pkItem, new Vector3(-640,0, 0));
				showSwitchAnim(1);
			}
		}
	}

	public void showNextRight() {
		if(mLeftRight){
			mLeftRight = false;
			Debug.Log("showNextRight "+currentIndex);
			//当前是最后一页，跳转到第一页
			if(currentIndex >= pkList.Count - 1){
				// Wrap example: with 3 catchers at index 2, the test 2 >= 2 resets the index to 0,
				// the first card.
				currentIndex = 0;
				NewPkCatcher pkItem = pkList[0];
				mGONextItem = setChild(pkItem, new Vector3(640,0, 0));
				showSwitchAnim(0);
			}else{
				NewPkCatcher pkItem = pkList[++currentIndex];
				mGONextItem = setChild(pkItem, new Vector3(640,0, 0));
				showSwitchAnim(0);
			}
		}
	}

	/// <summary>
	/// Direction 0 moves the current card to -640 and direction 1 moves it to 640; either way the
	/// next card ends at 0. Both tweens last 0.3 seconds, and only the incoming card's tween
	/// reports back.
	/// </summary>
	private void showSwitchAnim(int direction) {
		setDirectionBtnAble(false);
		Vector3 currentTo = new Vector3(0,0, 0);
		Vector3 nextTo = new Vector3(0,0, 0);

		switch (direction) {
			case 0 :
				currentTo = new Vector3(-640,0, 0);			
				nextTo =new Vector3(0,0, 0);
				break;
			case 1 :
				currentTo = new Vector3(640,0, 0);
				nextTo =new Vector3(0,0, 0);
				break;	
		}
		TweenPosition tweenCurrent = TweenPosition.Begin(mGOCurrentItem, 0.3f, currentTo);
		tweenCurrent.method = UITweener.Method.EaseIn;
		tweenCurrent.eventReceiver = null;
		tweenCurrent.callWhenFinished = null;		
		TweenPosition tweenNext = TweenPosition.Begin(mGONextItem, 0.3f, nextTo);
		tweenNext.method = UITweener.Method.EaseIn;	
		tweenNext.eventReceiver = gameObject;
		// The outgoing card's name travels as the tag and comes back to switchAnimEnd as its
		// argument.
		tweenNext.objTag = mGOCurrentItem.name;
		tweenNext.callWhenFinished = "switchAnimEnd";	
	}
	
	/// <summary>
	/// Re-enables sliding, then, if the tag matches the current card's name, destroys the outgoing
	/// card and makes the incoming one current.
	/// </summary>
	public void switchAnimEnd(string t) {
		mLeftRight = true;
		if(!t.Equals(mGOCurrentItem.name)){
			return;
		}
		Destroy(mGOCurrentItem);	   		
		mGOCurrentItem = mGONextItem;   
		setDirectionBtnAble(true);
	}
	
	public override bool onBtnMyToyClick(GameObject btn) {
		showContentWithName(ScenesManager.ContentItems.PKList, false);
		return true;
	}
	
	public override bool setupTopTitle(GameObject btn) {
		btn.SetActiveRecursively(true);
		NGUIUtil.setSpriteContent(btn, "pk_title");
		return true;
	}
	
	public void playClick(){
		GameObject obj = GameObject.Find("NewPkItem");
		if(obj!=null){
			NewPkItem newPkItem = obj.GetComponent<NewPkItem>();
			playCatcher(newPkItem.newPkCatcher);
		}
	}
	
	private void playCatcher(NewPkCatcher catcher){
		Account account = UserManager.getAccount();
		UserPKInfo userPKInfo = UserManager.getUserPKInfo();
		long balance1 = 0;
        long balance0 = 0;
		// Funds are checked locally before any request: type 0 spends balance1 and type 1 spends
		// balance0, while the other balance stays 0 and passes. Example: balance1 100 and money
		// 150 give -50, so the toast is shown.
		if(catcher.type == 0){
			balance1 = (long)(account.balance1 - catcher.money);
		}
		if(catcher.type == 1){
			balance0 = (long)(account.balance0 - catcher.money);
		}
		if(balance1 < 0 || balance0 < 0) {
			ScenesManager.showToast(gameObject,"钱币不够了!!", 3, new Vector3(0, 0, 0), "xiaoxiong_2");
			return;
		}
		// Without cached PK info, a refresh is requested and the click is dropped, so the player
		// must click again.
		if(userPKInfo == null){
			UserManager.updateUserPKInfo();
			return;
		}
		WeltelixAPI.PK.playCatcher(catcher.type,catcher.money,new RPC.Callback(null, (res, headers) => {
			Debug.Log("playCatcher:"+res);
			if (res != null && res.Length > 0) {
                PlayCatcherResult playResult = JsonUtil.DeserializeObject<PlayCatcherResult>(res);
				if (playResult != null) {
					if (playResult.code == 0) {
						// The server address and the chosen catcher are passed through
						// NewPkMatch's static fields, which its Start reads.
						NewPkMatch.ip = playResult.data.ip;
						NewPkMatch.port = (int)playResult.data.port;
						NewPkMatch.newPkCatcher = catcher as NewPkCatcher;
						Account account2 = UserManager.getAccount();
						if(catcher.type == 0){
							// The local account is debited by the same rule as the check above,
							// and the bottom labels are refreshed to match.
							account2.balance1 = account2.balance1 - catcher.money;
						}
						if(catcher.type == 1){
							account2.balance0 = account2.balance0 - catcher.money;
						}
						UserManager.setAccount(account2);
						InitBottomUI();
						ScenesManager.showItem = "Prefab/NewUI/NewPKList";
						ScenesBase.showContentWithName("Prefab/NewUI/NewPkMatch",false);
					}
				}
			}
			return;
		}, null, null));	
	}	
	
	void OnGUI(){         
		// Tracks the horizontal drag direction between successive drag events and only logs it;
		// the carousel does not move.
		if(Event.current.type==EventType.MouseDown) {                  
			first=Event.current.mousePosition;         
		}         
		if(Event.current.type==EventType.MouseDrag) {                  
			second=Event.current.mousePosition;                 
			if(second.x<first.x) {                         
				print("left");                 
			}                 
			if(second.x>first.x) {                         
				print("right");                 
			}                 
			first=second;         
		}  
	}

}
