/*
 * Drives one level tile on a machine-select screen. setLevel stores the level data and a snapshot
 * of the user's level. Start then finds the child objects by name and draws the name, icon, passed
 * mark and lock once. OnClick compares the user's level with the tile's level number and either
 * opens the catcher scene or shows a toast. setLevel must run before Start, or nothing is drawn.
 */
using UnityEngine;
using static Constants;
using System.Collections.Generic;

public class SilverMachineItem : ScenesBase {
	/// <summary>
	/// Looked up from the level type and number in setLevel; it stays null until setLevel runs,
	/// which makes Start skip all drawing.
	/// </summary>
	private Level mLevel;
	private UserLevel mUserLevel;
	public GameObject target;
	private GameObject name;
	private GameObject icon;
	private GameObject mark;
	private bool mLocked = true;
	private GameObject moneyIcon;
	private GameObject show;
	private GameObject locked;
	private GameObject light;
	private GameObject boom;
	/// <summary>
	/// Snapshot of the user's level taken in setLevel; OnClick and Start compare against it instead
	/// of rereading the user.
	/// </summary>
	private int userLevel;
	
	/// <summary>
	/// Cleared at the end of the first full draw, so the setup in Start runs only once.
	/// </summary>
	private bool mUpdate = true;
	
	public void setLevel(UserLevel ulevel) {
		mLevel = LevelManager.GetLevel(ulevel.levelType.Value, ulevel.levelNum.Value);
		mUserLevel = ulevel;
		userLevel = UserManager.getUser().level;
	}

	public void OnClick() {
		// For the user's current level, store the chosen level for the catcher scene and go
		// through the loading scene.
		if(userLevel == mUserLevel.levelNum ) {
			LoadingScene.nextScene = "CatcherLevel";
            MyToyStorage.userLevel = mUserLevel;
			MyToyStorage.level = mLevel;
			SceneManager.GoToScene("LoadingScene");
		}

		// A passed level can be replayed only when it is the last index counted by
		// getUserlevelMax; any other passed level just shows a toast.
		if(mUserLevel.levelNum != null && userLevel > mUserLevel.levelNum) {
			if(mUserLevel.levelNum == getUserlevelMax()) {
				LoadingScene.nextScene = "CatcherLevel";
				MyToyStorage.userLevel = mUserLevel;
				MyToyStorage.level = mLevel;
				SceneManager.GoToScene("LoadingScene");
			} else {
				ScenesBase.showToast("这关已经过了哦～", "xiaoxiong");				
			}
		}
		// A level above the user's level is locked and only shows a toast.
		if(mUserLevel.levelNum != null && userLevel < mUserLevel.levelNum) {
            ScenesBase.showToast("夹到上一关的BOSS才能玩这关呢～", "xiaoxiong_2");
		}
	}

	/// <summary>
	/// Counts the levels whose type value is 0 and returns the highest index. For example, 6 such
	/// levels give 5, and none gives -1.
	/// </summary>
	private int getUserlevelMax() {
        List<Level> lvlArray = LevelManager.GetLevelList();
		int length = 0;
		foreach(Level l in lvlArray) {
			if(l.type.Value == 0) {
				length++;
			}
		}
		return length - 1;
	}
	
	void Start() {
		name = gameObject.transform.FindChild("name").gameObject;
		icon = gameObject.transform.FindChild("icon").gameObject;
		mark = gameObject.transform.FindChild("mark").gameObject;
		moneyIcon = gameObject.transform.FindChild("money_icon").gameObject;
		show = gameObject.transform.FindChild("show").gameObject;
		locked = gameObject.transform.FindChild("locked").gameObject;
		light = gameObject.transform.FindChild("light").gameObject;
		boom = gameObject.transform.FindChild("boom").gameObject;

		// Hidden in every case, even when no level has been set.
		boom.SetActiveRecursively(false);
		
		if(mUpdate && mLevel != null) {
			icon.transform.localPosition = new Vector3(1, 25, -1);
			name.transform.localPosition = new Vector3(0, -80, -1);
			UILabel lblName = name.GetComponent<UILabel>();
			lblName.pivot = UIWidget.Pivot.Center;
			NGUIUtil.setLblContent(name, mLevel.name);
			// The icon loads asynchronously; the callback sizes and fills the texture only once
			// the image arrives.
			ImageCache.get(gameObject, mLevel.iconUrl, (tt, obj) => {
				icon.transform.localScale = new Vector3(tt.height, tt.width, 0);
				NGUIUtil.setTextureContent(icon, tt);
			});

            // Passed levels show the baigou sprite; the current level and later ones hide the
            // mark.
            if (mUserLevel.levelNum != null && userLevel > mUserLevel.levelNum)
            {
                NGUIUtil.setSpriteContent(mark, "baigou");
                mark.SetActiveRecursively(true);
            }
            else
            {
                mark.SetActiveRecursively(false);
            }

            // Only levels above the user's level show the lock.
            if (mUserLevel.levelNum != null && userLevel < mUserLevel.levelNum)
            {
                NGUIUtil.setSpriteContent(locked, "boss_lock");
                locked.SetActiveRecursively(true);
            }
            else
            {
                locked.SetActiveRecursively(false);
            }

			moneyIcon.SetActiveRecursively(false);
			show.SetActiveRecursively(false);
			light.SetActiveRecursively(false);

			mUpdate = false;
		}
	}
}
