/*
 * Runs the matchmaking screen for a PK game over a socket client. When a catcher was handed over,
 * Start draws the local player on the left, connects to the static ip and port, and registers this
 * object as the listener. The first Update then sends the begin request. Server replies arrive
 * through the on-methods: a begin reply allows ready messages, a match fills the right side, ready
 * replies light each player's mark, and the start message stores the room and loads the game
 * scene.
 */
using UnityEngine;

public class NewPkMatch : ScenesBase {
	
	public bool mUpdate = true;
	
	public GameObject leftUserIconBg;
	public GameObject leftUserIcon;
	public GameObject leftLabelName;
	public GameObject leftLabelWin;
	public GameObject leftLabelLose;
	public GameObject leftCoin;
	public GameObject leftWin;
	public GameObject leftLose;
	
	public GameObject rightUserIconBg;
	public GameObject rightUserIcon;
	public GameObject rightLabelName;
	public GameObject rightLabelWin;
	public GameObject rightLabelLose;
	public GameObject rightWin;
	public GameObject rightLose;

	public GameObject readyBtn;
	public GameObject leftReady;
	public GameObject rightReady;
	public GameObject rightSerach;

	/// <summary>
	/// Set by NewPkList before this screen opens; Start does nothing when it is null.
	/// </summary>
	public static NewPkCatcher newPkCatcher;
	//pk server ip
	public static string ip=string.Empty;
	//pk server port
	public static int port;
	private Account mAccount;
	private User mUser;
	/// <summary>
	/// Becomes true only after a begin reply with code 0; until then the ready message is held
	/// back.
	/// </summary>
	public bool isReady =false;
	/// <summary>
	/// Makes playReady send the ready message at most once.
	/// </summary>
	private bool leftReadyFlag=true;


	
	/// <summary>
	/// Refreshes the cached account from UserManager on every read and returns null when none is
	/// available.
	/// </summary>
	public Account account {
		get {
			if((mAccount = UserManager.getAccount()) != null) {
				return mAccount;
			}
			UserManager.getAccount();
			return null;
		}
	}
	
	public User user {
		get {
			if((mUser = UserManager.getUser()) != null) {
				return mUser;
			}
			UserManager.getUser();
			return null;
		}
	}
	
	// Use this for initialization
	void Start () {
		if(newPkCatcher!=null){
			initUI();
			registPKListener();
		}
	}

	void Update(){
		if(mUpdate){
			sendBeginPK();
			mUpdate = false;
		}
	}

	void OnDestroy () {
		Client.unRegistListener("newPkKey");	
	}
	
	public override bool onBtnHomeClick (GameObject btn)
	{	
		// Tells the PK server the player is leaving before going home.
		Client.sendMsg(new ExitPK());
		return base.onBtnHomeClick (btn);
	}
	


	
	private void initUI(){
		rightVisible(false);
		leftReady.SetActiveRecursively(false);
		rightReady.SetActiveRecursively(false);
		
		NGUIUtil.setLblContent(rightLabelName,"正在寻找对手");
		rightLabelName.SetActiveRecursively(true);
		
		setupLeftInfo();		
		// Tells NewPkList to reshow its bottom panel when the player returns.
		NewPkList.isBack = true;
	}

	
	private void setupLeftInfo(){
		NGUIUtil.setLblContent(leftLabelName,user.nickname);
		UserPKInfo userPKInfo = UserManager.getUserPKInfo();
		NGUIUtil.setLblContent(leftLabelWin,userPKInfo.win+"");
		NGUIUtil.setLblContent(leftLabelLose,userPKInfo.lose+"");
		// Reads mUser, which the user getter has just filled; the texture is applied when the
		// image cache delivers it.
		ImageCache.get(gameObject,mUser.figureUrl,new ImageCache.SetImage((tt, tag) => {
			NGUIUtil.setTextureContent(leftUserIcon, tt);
		}));
	}
	
	private void rightVisible(bool flag){
		rightUserIconBg.SetActiveRecursively(flag);	
		rightUserIcon.SetActiveRecursively(flag);
		rightLabelWin.SetActiveRecursively(flag);
		rightLabelLose.SetActiveRecursively(flag);
		rightWin.SetActiveRecursively(flag);
		rightLose.SetActiveRecursively(flag);
	}
	

	private void setRightContent(string userName,string userFigure,int win,int lose)
	{
		NGUIUtil.setLblContent(rightLabelName,userName);
		NGUIUtil.setLblContent(rightLabelWin,win+"");
		NGUIUtil.setLblContent(rightLabelLose,lose+"");
		ImageCache.get(gameObject,userFigure,new ImageCache.SetImage((tt, tag) => {
			NGUIUtil.setTextureContent(rightUserIcon, tt);
		}));
	}
	
	private void registPKListener()
	{
		Client client = Client.getClient();
		// The listener is registered only if the connection succeeds; otherwise no server messages
		// reach this object.
		if(client.connect(ip,port))
		{			
			Client.registListener("newPkKey",gameObject,this);
			Debug.Log("$########################## connect success");
			Debug.Log("port:"+port+" - ip:"+ip);
		}		
	}
	
	private void sendBeginPK(){
		RequestBeginPK beginPK = new RequestBeginPK();
		Player player = new Player();
		player.Id=(long)user.id;
		player.Nickname = user.nickname;
		player.Figure = user.figureUrl;
		player.Money =(long) newPkCatcher.money;
		// Type 1 maps to GOLD and any other value to SILVER.
		player.Type =newPkCatcher.type ==1?PKCatcherType.GOLD:PKCatcherType.SILVER;
		beginPK.Player=player;
		Client.sendMsg(beginPK);
	}
	
	
	public void onBeginPKResponse(BeginPKResponse resp)
	{
		
		Debug.Log("$########################## onBeginPKResponse"+resp.Msg+","+resp.Code);
		if(resp.Code == 0){
			this.isReady=true;
			// If the player pressed ready before this reply arrived, the held-back ready message
			// is sent now.
			if(leftReady.active){
				sendReadyMessage();
			}		
		}
	}

	/**
	 * 匹配成功
	 * */
	public void onMatchingSuccess(MatchingSuccess resp){

		string userName = resp.Player.Nickname;
		string userFigure = resp.Player.Figure;
		int win = resp.Player.PkInfo.Win;
		int lose = resp.Player.PkInfo.Lose;
		setRightContent(userName,userFigure,win,lose);
		//隐藏寻找对手
		rightSerach.SetActiveRecursively(false);
		rightVisible(true);
		// The opponent may already be ready when the match is made, so the room state is checked
		// at once.
		bool rightReadyflag = PKManager.isRightReady(resp.PlayRoom);
		if(rightReadyflag){
			rightReady.SetActiveRecursively(true);
		}
	}


	public void playReady(){
		// The button is hidden and the left mark shown right away, before the server confirms.
		readyBtn.SetActiveRecursively(false);
		leftReady.SetActiveRecursively(true);
		if(isReady && leftReadyFlag){
			sendReadyMessage();
			leftReadyFlag = false;
		}
	}

	private void sendReadyMessage(){
		RequestReady ready = new RequestReady();
		Client.sendMsg(ready);
	}

	public void onReadyResponse(ReadyResponse resp){

		if(resp.Code == 0){
			// Both flags come from the reply and the current user's id; the game counts as ready
			// only when both are set.
			bool leftReadyflag = PKManager.isLeftReady(resp,user.id.Value);
			bool rightReadyflag = PKManager.isRightReady(resp,user.id.Value);
			bool ready = leftReadyflag && rightReadyflag;
			if(leftReadyflag){
				readyBtn.SetActiveRecursively(false);
				leftReady.SetActiveRecursively(true);
			}

			if(rightReadyflag){
				rightReady.SetActiveRecursively(true);
			}		
			if(ready){
				Debug.Log("readyPlay go catcher ..");
				ScenesManager.showToast(gameObject,"ready!!", 3, new Vector3(0, 0, 0), "xiaoxiong");	
			}
		}
	}

	public void onStartPK(StartPK resp){
		// The room is stored for the game scene, which is reached through the loading scene.
		PKManager.setPlayRoom(resp.PlayRoom);
		LoadingScene.nextScene = "CatcherPK";
		SceneManager.GoToScene("LoadingScene");				
		
	}

}
