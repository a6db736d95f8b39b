/*
 * Shows a big-reward toy in a dialog: its 3D model, name, owned count and star rating, plus a
 * button that exchanges one copy of the toy. OnStart hides the sell-animation panel and the stars,
 * then sends two profile requests whose callbacks set the phone and address flags. OnUpdate either
 * shows a model handed in through setToyModel or fetches the toy by toyId and loads its model from
 * an asset bundle. BtnClicked checks the owned count, whether a request is already running, and
 * both profile flags before it calls the exchange. Closing returns to the dialog given by the back
 * delegate; when there is none, it hides this dialog and refreshes lists if something was
 * exchanged.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class ShowToyModelBigReward : ScenesBase {
	/// <summary>
	/// Sprite names for a lit star and a dim star, passed to NGUIUtil.setSpriteContent.
	/// </summary>
	private const string mStarNormal = "15";
	private const string mStarDim = "16";

	public delegate GameObject BackToDialog();
	public delegate UITweener DoAnim(GameObject go);

	public GameObject mGOParent;
	public GameObject mGOBtn;
	public GameObject mGOLblName;
	public GameObject mGOLoading;
	public GameObject mGOLblNum;
	public GameObject mGOStarsPanel;
	private GameObject mModel;
	public string modelUrl;
	public int? toyId;
	public int index;
	public DoAnim showAnim;
	public DoAnim hideAnim;
	private Toy mToy;
	private UserLevel mUserLevel;
	private int mToyCount;
	private bool mSelled;
	private bool isPhoneNum;
	private bool isUserAddr;
	private long mAccountMoney;
	public GameObject mAnimPanel;
	public GameObject mGOAnimLblTips;
	public GameObject mGOAnimSprtSilverCoin;
	private BackToDialog mBackToDialog;
	public GameObject[] mGOStars = new GameObject[5];
	/// <summary>
	/// Set to false once the model is shown or the toy request is sent, so OnUpdate does its work
	/// only once.
	/// </summary>
	private bool mUpdate = true;
	/// <summary>
	/// Cleared when an exchange request starts and set back by each of its later callbacks, so
	/// BtnClicked ignores taps while it is false.
	/// </summary>
	private bool mCanSell = true;

	public void setBackToDialog(BackToDialog backDialog) {
		mBackToDialog = backDialog;
	}

	public void setUserLevel(UserLevel lvl) {
		mUserLevel = lvl;
	}

	public void setToyModel(GameObject model) {
		mModel = model;
		if(mModel != null) {
			mModel.transform.parent = mGOParent.transform;
			mModel.transform.localPosition = new Vector3(0, 0, 0);
		}
	}

	public override void OnStart() {
		mAnimPanel.SetActiveRecursively(false);
		setStartsUnVisiable();
		getPhoneNum();
		getUserdetail();
	}

	/// <summary>
	/// When there is no model and toyId is null, mUpdate stays true and this retries every frame,
	/// refreshing mToyCount each time.
	/// </summary>
	public override void OnUpdate() {
		if(!mUpdate) {
			return;
		}
		if(mUserLevel != null) {
			mToyCount = mUserLevel.getToyCount(index) ?? 0;
		} else {
			mToyCount = 0;
		}
		if(mModel != null) {
			showModel();
			mUpdate = false;
		} else if(toyId != null) {
			WeltelixAPI.MyToy.getToy(toyId.Value, new RPC.Callback((res, headers) => {
				if(res == null || res.Length == 0) {
					return;
				}
				ResultTemplate<Toy> result = JsonUtil.DeserializeObject<ResultTemplate<Toy>>(res);
				if(result == null || result.code != 0) {
					return;
				}
				mToy = result.data;
				if(mToy == null) {
					return;
				}
				mAccountMoney = UserManager.getAccount().balance1 ?? 0;
				// The price and count labels are filled here, before the asset bundle loads, so
				// the text appears while the loading indicator is still showing.
				setStars(mToy.star ?? 0);
				string price = (mToy.price ?? 0) + string.Empty;
				NGUIUtil.setLblContent(mGOLblName, mToy.name);
				NGUIUtil.setLblContent(mGOLblNum, mToyCount + "个");
				NGUIUtil.setLblContent(mGOAnimLblTips, "+ " + price);
				AssetBundleMgr.get(gameObject, mToy.assetUrl, null, new AssetBundleMgr.OnSuccess((url, bundle, tag) => {
					if(bundle == null) {
						return;
					}
					// A new instance is needed because bundle.mainAsset is the shared asset and is
					// not placed in the scene itself.
					GameObject loaded = Instantiate(bundle.mainAsset) as GameObject;
					if(loaded != null) {
						mModel = loaded;
						showModel();
					}
				}), null);
			}));
			mUpdate = false;
		}
	}

	private void setStartsUnVisiable() {
		if(mGOStarsPanel.active) {
			mGOStarsPanel.SetActiveRecursively(false);
		}
	}

	private void setStars(int lvl) {
		if(!mGOStarsPanel.active) {
			mGOStarsPanel.SetActiveRecursively(true);
		}
		// Star i gets the lit sprite when i <= lvl. For example, lvl 2 lights stars 0 to 2 and
		// dims stars 3 and 4.
		for(int i = 0; i < 5; i++) {
			NGUIUtil.setSpriteContent(mGOStars[i], i <= lvl ? mStarNormal : mStarDim);
		}
	}

	private void showModel() {
		if(mGOLoading != null) {
			mGOLoading.SetActiveRecursively(false);
		}
		mModel.transform.parent = mGOParent.transform;
		// Rigidbodies are removed so physics cannot move the model away from its set position
		// inside the dialog.
		removeRigidbody(mGOParent);
		mModel.transform.localPosition = new Vector3(0, 0, 0);
		// A model whose root has children is only turned 180 degrees. A model with a single root
		// node is also tipped by 270 degrees on X to stand upright.
		if(mModel.transform.GetChildCount() > 0) {
			mModel.transform.localRotation = Quaternion.Euler(0, 180, 0);
		} else {
			mModel.transform.localRotation = Quaternion.Euler(270, 180, 0);
		}
		// The scale is multiplied rather than set, so each call shrinks the model to 70 percent of
		// its current size.
		mModel.transform.localScale *= 0.7f;
		// The model is moved onto the parent's layer so the dialog's camera renders it.
		NGUIUtil.updateLayers(mGOParent, mGOParent.layer);
		if(showAnim != null) {
			showAnim(mGOParent);
		}
	}

	public void InvalidateList() {
		if(mSelled) {
			NGUITools.Broadcast("InvalidateAllList");
		}
	}

	private void removeRigidbody(GameObject go) {
		if(go == null) {
			return;
		}
		UnityUtil.Visit(go, (child) => {
			if(child != null) {
				Rigidbody body = child.GetComponent<Rigidbody>();
				if(body != null) {
					Destroy(body);
				}
			}
			return false;
		});
	}

	public void backgroundClicked() {
		if(hideAnim != null) {
			UITweener tweener = hideAnim(mGOParent);
			// The tween calls close by its name when it finishes, so renaming close stops the
			// dialog from closing after the hide animation.
			tweener.eventReceiver = gameObject;
			tweener.callWhenFinished = "close";
		} else {
			close();
		}
	}

	private void close() {
		GameObject backDialog = null;
		if(mBackToDialog != null) {
			backDialog = mBackToDialog();
		}
		if(backDialog != null) {
			ScenesBase.showDialog(backDialog);
		} else {
			InvalidateList();
			ScenesBase.hideDialog();
		}
	}

	public void BtnClicked() {
		Debug.Log("OnBtnClicked");
		if(mToyCount <= 0) {
			ScenesManager.showToast("您貌似没有这个娃娃呢～", "xiaoxiong_2");
			return;
		}
		if(!mCanSell) {
			return;
		}
		if(!isPhoneNum || !isUserAddr) {
			ScenesBase.showToast("先去个人资料里补充手机号和领奖信息才行哦", "xiaoxiong_2");
		} else {
			exchangeBigRewardToy();
		}
	}

	private void exchangeBigRewardToy() {
		// mToy and mUserLevel with all three nullable values must already be set here. The toy
		// request in OnUpdate sets mToy before the button is usable.
		WeltelixAPI.MyToy.exchangeBigRewardToy(mToy.id.Value, mUserLevel.levelType.Value, mUserLevel.levelNum.Value, index, new RPC.Callback(
			() => {
				mCanSell = false;
			},
			(res, header) => {
				Debug.Log("exchangeBigRewardToy:" + res);
				try {
					if(res != null && res.Length > 0) {
						ResultTemplate<GoodItem> result = JsonUtil.DeserializeObject<ResultTemplate<GoodItem>>(res);
						if(result != null && result.code == 0) {
							// The local count and the count on the shared UserLevel are both
							// lowered, so this label and other views of the level stay in step.
							mToyCount--;
							mUserLevel.addToyCount(index, -1);
							NGUIUtil.setLblContent(mGOLblNum, mToyCount + "个");
							UserManager.updateAccount(null);
							mSelled = true;
							// getSelfItem builds a fresh copy of this dialog, which the level-up
							// toast receives as its last argument.
							LevelUPAnim.show(GameObject.Find("MachineToastCamera"), new Vector3(0, 460, 0), "在“已完成的奖品”中查看奖品的详细情况！", "duihuanchenggong", getSelfItem());
						}
					}
				} finally {
					// finally resets mCanSell even if parsing or the UI calls throw, so the button
					// does not stay locked.
					mCanSell = true;
				}
			},
			(msg) => {
				mCanSell = true;
			},
			() => {
				mCanSell = true;
			}));
	}

	public void doSellAnim(int price) {
		if(mAnimPanel == null) {
			return;
		}
		NGUIUtil.setWidgetColor(mGOAnimLblTips, new Color(255, 255, 255, 1));
		NGUIUtil.setWidgetColor(mGOAnimSprtSilverCoin, new Color(255, 255, 255, 1));
		// The panel starts at y -670 and rises to -200 over one second while the tip label and
		// coin fade to alpha 0. hideSellAnim is then called by name.
		NGUIUtil.setWidgetLocalPosition(mAnimPanel, new Vector3(0, -670, -888));
		mAnimPanel.SetActiveRecursively(true);
		TweenColor tipsTween = TweenColor.Begin(mGOAnimLblTips, 1, new Color(255, 255, 255, 0));
		TweenColor.Begin(mGOAnimSprtSilverCoin, 1, new Color(255, 255, 255, 0));
		TweenPosition.Begin(mAnimPanel, 1, new Vector3(0, -200, -888));
		tipsTween.eventReceiver = gameObject;
		tipsTween.callWhenFinished = "hideSellAnim";
	}

	public void hideSellAnim() {
		mAnimPanel.SetActiveRecursively(false);
	}

	public void getPhoneNum() {
		WeltelixAPI.User.getPhoneNum(new RPC.Callback(null, (res, headers) => {
			Debug.Log("getPhoneNum:" + res);
			if(res == null || res.Length == 0) {
				return;
			}
			GetPhoneNumResult result = JsonUtil.DeserializeObject<GetPhoneNumResult>(res);
			// isPhoneNum only turns on after a successful reply with a valid phone number. A
			// failed request leaves it false, so the exchange stays blocked.
			if(result != null && result.code == 0 && result.data != null && result.data.phone != null && isPhone(result.data.phone)) {
				isPhoneNum = true;
			}
		}, null, null));
	}

	public void getUserdetail() {
		WeltelixAPI.User.getUserDetail(new RPC.Callback(null, (res, headers) => {
			Debug.Log("getUserDetail:" + res);
			if(res == null || res.Length == 0) {
				return;
			}
			ResultTemplate<UserDetail> result = JsonUtil.DeserializeObject<ResultTemplate<UserDetail>>(res);
			if(result != null && result.code == 0) {
				UserDetail detail = result.data;
				// Both a name and an address must be non-empty before the user counts as having
				// prize delivery details.
				if(detail != null && detail.name != null && detail.name.Length > 0 && detail.addr != null && detail.addr.Length > 0) {
					isUserAddr = true;
				}
			}
		}, null, null));
	}

	public bool isPhone(string str) {
		if(str == null || str.Length == 0) {
			return false;
		}
		// Matches 11 digits that start with 1 followed by a digit from 3 to 9. For example,
		// 13800000000 matches, but 12800000000 and a 10-digit string do not.
		return Regex.IsMatch(str, "^1[3-9][0-9]{9}$");
	}

	public GameObject getSelfItem() {
		// The copy gets modelUrl and toyId for the same index but no model, so its OnUpdate
		// fetches the toy again by id.
		GameObject item = Util.LoadPrefab("Prefab/NewUI/ShowToyModelBigReward");
		ShowToyModelBigReward reward = item.GetComponent<ShowToyModelBigReward>();
		Level lvl = LevelManager.GetLevel(mUserLevel.levelType.Value, mUserLevel.levelNum.Value);
		reward.modelUrl = lvl.getToyModelUrl(index);
		reward.toyId = lvl.getToyId(index);
		reward.index = index;
		reward.setUserLevel(mUserLevel);
		reward.setBackToDialog(mBackToDialog);
		return item;
	}
}
