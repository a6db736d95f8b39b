/*
 * Shows one silver-level row in a foldable list and handles its button. setupTopPanel fills the
 * title, the one-based level label and the reward count, then picks the button sprites. BtnClicked
 * expands a folded row or refuses a level above the user's. Otherwise it claims a finished level's
 * reward through the server and moves on, or opens the catcher scene through toMachine.
 */
using UnityEngine;
using static Constants;

public class SilverUserLevelListItem : UserLevelListItem {
	public GameObject mGOLblTitle;
	public GameObject mGOLblRewardNum;
	public GameObject mGOLblLvl;
	public GameObject mGOBtn;

	public void setLvls(UserLevel userLvl) {
		mUserLevel = userLvl;
	}
	
	protected override void setupTopPanel() {
		NGUIUtil.setLblContent(mGOLblTitle, mLevel.name);
		NGUIUtil.setLblContent(mGOLblLvl, "等级" + (mLevel.num.Value + 1));
		string path1 = "start1";
		string path2 = "start2";
		int userLvl = UserManager.getUser().level;
		// Later checks override earlier ones: a locked level gets the lock sprites, a claimable
		// reward gets the shengji sprites, and a folded row always gets the fold sprites.
		if(mUserLevel.levelNum.Value > userLvl) {
			path1 = "start_lock";
			path2 = "start_lock";
		}
		if(mUserLevel.canGetReward((int)(mUserLevel.levelNum))) {
			// Clearing inMachine makes the button visible below, so the reward can be claimed.
			inMachine = false;
			path1 = "shengji1";
			path2 = "shengji2";
		}
		if(IsFolded) {
			path1 = "fold_normal";
			path2 = "fold_down";
		}
		LevelConfig lc = JsonUtil.DeserializeObject<LevelConfig>(mLevel.config);
		// The reward count comes from the level's JSON config and is 0 when the config has none.
		int num = lc.reward ?? 0;
		NGUIUtil.setLblContent(mGOLblRewardNum, "x " + num);
		NGUIUtil.setSpriteContent(mGOBtn.transform.GetChild(0).gameObject, path1);
		NGUIUtil.setClickedIcon(mGOBtn, path2);
		mGOBtn.SetActiveRecursively(!inMachine);
	}
	
	public void BtnClicked() {
		// A click on a folded row only expands it; no level checks run.
		if(IsFolded) {
			mAutoSizeBG.showMore();
			return;
		}

		int userLevel = UserManager.getUser().level;
		if (userLevel < mUserLevel.levelNum.Value) {
			ScenesManager.showToast("等级不够哦，先做前面的任务吧~", "xiaoxiong_2");
			return;
		}

		if(mUserLevel.canGetReward(mUserLevel.levelNum.Value)) {
			WeltelixAPI.Play.finishLevel(mUserLevel.levelType.Value, mUserLevel.levelNum.Value, string.Empty, new RPC.Callback((res, header) => {
				if(res != null) {
					FinishLevelResult r = JsonUtil.DeserializeObject<FinishLevelResult>(res);
					if(r != null) {
						if(r.code == 0) {
							// The new level is the old one plus one. The message adds one more
							// because levels display one-based, so a new level 3 reads as 4.
							int level = (UserManager.getUser().level + 1);
							LevelManager.updateUserLevel(null);
							UserManager.updateUserLevel(level);
							UserManager.addGoldBalance(r.data.reward.Value);
							LevelUPAnim.show(GameObject.Find("MachineToastCamera"), new Vector3(0, 460, 0), "您现在已经是" + (level + 1) + "级了！\n同时奖励" + r.data.reward.Value + "金币！", "shengjichenggong", null);
							// Enters the next silver level directly only when a catcher is
							// attached and that level exists.
							if(mLevelCatcher != null) {
								Level l = LevelManager.GetLevel(LevelType.SILVER, (int)(mUserLevel.levelNum + 1));
								if(l != null) {
									MyToyStorage.userLevel = mUserLevel;
									mLevelCatcher.EnterLevel(LevelType.SILVER, (int)(mUserLevel.levelNum + 1), true, true);
								}
							}
						}
					}
				}
			}));
		} else {
			toMachine();
		}
	}

	public void toMachine() {
		LoadingScene.nextScene = "CatcherLevel";
		LoadingScene.PrepareNext = true;
		// The selection is stored in both LoadingScene and MyToyStorage before the scene change.
		LoadingScene.userlevel = mUserLevel;

        MyToyStorage.userLevel = mUserLevel;
		MyToyStorage.level = LevelManager.GetLevel(mUserLevel.levelType.Value, mUserLevel.levelNum.Value);
		SceneManager.GoToScene("LoadingScene");
	}
	
	public override void OnUpdate() {
		base.OnUpdate();
	}
	
	/// <summary>
	/// The panel is redrawn after folding because IsFolded decides the button sprites.
	/// </summary>
	public override void hideEnd () {
		setupTopPanel();
	}
	
	public override void showMoreEnd () {
		setupTopPanel();
	}
}
