// The scenes and prefabs the start builds in place of Unity's scene and prefab files: for each scene the root
// objects the code finds by name or type, with the scripts they carry; for a prefab whose root script is not named
// like the prefab, that script.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
	public static void Register()
	{
		Host.Scenes["Main2"] = delegate {
			Host.Placeholder("ScenesManager2", typeof(ScenesManager2), typeof(AudioSource));
			Host.Placeholder("Client", typeof(Client));
			Host.Placeholder("MessageReceiver", typeof(MessageReceiver));
			Host.Placeholder("AssetManager", typeof(AssetManager));   // runs the resource update's callbacks (AssetLoading2)
			Host.Placeholder("LocationUtil", typeof(LocationUtil));   // looks up the device's place for the login
			Host.Placeholder("BestPayReceiver", typeof(BestPayReceiver2));   // BestPay and SMS billing report here (GameStoreItem2)
		};
		Host.Scenes["ScenesMain"] = delegate {
			GameObject main = Host.Placeholder("ScenesMain", typeof(ScenesMain), typeof(AudioSource));
			// the exchange marquee on its panel, with the two labels it slides
			Paomadeng marquee = main.GetComponent<ScenesMain>().mGOPanelPaomadeng.AddComponent<Paomadeng>();
			marquee.mGOLbl = Children(marquee.gameObject, "mGOLbl", 2);
			// the pages' panel under NGUI's camera and anchor (PKList climbs four parents from a page to ScenesMain)
			main.GetComponent<ScenesMain>().mGOPanelContent.transform.parent = main.transform.FindChild("Camera/Anchor");
			Host.Placeholder("main_top");
			Host.Placeholder("LocationUtil", typeof(LocationUtil));
			Host.Placeholder("TimeCounter", typeof(TimeCounter));
			Host.Placeholder("MachineToastCamera", typeof(Camera));
			Host.Placeholder("Client", typeof(Client));
			// no MessageReceiver: its dialogs are the newer UI's (ScenesManager2), which this scene has not
		};
		Host.Scenes["LoadingScene"] = delegate {
			Host.Placeholder("LoadingScene", typeof(LoadingScene));
		};
		// the machine scenes
		Host.Scenes["CatcherLevel"] = delegate { Machine(typeof(LevelCatcher), null); };
		Host.Scenes["CatcherLevelGold"] = delegate {
			Machine(typeof(LevelCatcher), c => Host.Placeholder("CatcherLevelGoldGuide2", typeof(CatcherLevelGoldGuide2)));
		};
		Host.Scenes["BigRewardLevel"] = delegate { Machine(typeof(LevelCatcher), null); };
		Host.Prefabs["LevelListItem"] = typeof(NewStyleLevelListItem);
		Host.Prefabs["LevelUpAnim"] = typeof(LevelUPAnim);
		Host.Prefabs["YanhuaPanel"] = typeof(Yanhua);
		Host.Prefabs["GetCoinDialog"] = typeof(GetCoinInnerDialog);
		// the big-reward detail's pictures: the prize (0) and the eight toys (1..8), set in its prefab
		Host.PrefabParts["BigRewardMachineDetail"] = delegate(GameObject go) {
			go.GetComponent<BigRewardMachineDetail>().mGOTxtrIcon = Children(go, "mGOTxtrIcon", 9);
		};
		// the machine rows' toy grids: five toys a line (an inspector value; 0 divides by zero)
		Host.PrefabParts["SilverUserLevelListItem"] = Host.PrefabParts["GoldUserLevelListItem"] = delegate(GameObject go) {
			go.GetComponent<UserLevelListItem>().mAutoSizeBG.mMaxPreLine = 5;
		};
		// the PK scene
		Host.Scenes["CatcherPK"] = delegate {
			Machine(typeof(PKCatcher), delegate(Catcher c) {
				PKCatcher pk = (PKCatcher)c;
				Host.Placeholder("Client", typeof(Client));
				// the match's result panel: hidden until the match ends, with what it shows
				foreach (GameObject go in new GameObject[] { pk.mGOSprtWinOrLose, pk.mGOLblWinContent, pk.mGOSprtIcon }) {
					go.transform.parent = pk.pkResultPanel.transform;
				}
				pk.pkResultPanel.AddComponent<PKVsResult>();   // a fight's round: the scores
				pk.pkResultPanel.SetActiveRecursively(false);
				// the caught-toy panel: hidden (PKCatcher.OnGUI draws the controls only then)
				pk.resultPanel.AddComponent<PKCatcherResult>();
				pk.resultPanel.SetActiveRecursively(false);
			});
		};

		// prefabs whose root script is not named like the prefab
		Host.Prefabs["MainPage"] = typeof(MainPage2);
		Host.Prefabs["MainChoose"] = typeof(ChooseMachine);
		Host.Prefabs["Login"] = typeof(LoginNew);
		Host.PrefabParts["Confirm"] = delegate(GameObject go) { go.AddComponent<MessageRouter>(); };   // "client too old": LoginNew routes its click
		Host.Prefabs["Pay"] = typeof(StoreGold);
		// PK
		Host.Prefabs["NewPKList"] = typeof(NewPkList);
		Host.Prefabs["PKItem"] = typeof(PKItemMainUI);
		Host.Prefabs["FindPK"] = typeof(FindPk);
		Host.Prefabs["FindPkResultItem"] = typeof(FindPKResultItem);
		Host.Prefabs["FindPKResultItemNoIcon"] = typeof(FindPKResultItem);
		Host.PrefabParts["PKList"] = delegate(GameObject go) {
			go.GetComponent<PKList>().mGOPanelList.name = "list";   // the fight list's grid (PKItemMainUI finds it by name)
		};
		Host.PrefabParts["PKItem"] = delegate(GameObject go) {
			// a fight's labels lie on their button and panel
			PKItemMainUI item = go.GetComponent<PKItemMainUI>();
			item.mGOBtnLabel.transform.parent = item.mGOBtn.transform;
			item.mGODelBtnLabel.transform.parent = item.mGODelBtn.transform;
			item.mGOLblTime.transform.parent = item.mGOTimePanel.transform;
		};
		Host.PrefabParts["PK2"] = delegate(GameObject go) {
			// the opponent's side: shown once there is one
			PK2 pk = go.GetComponent<PK2>();
			foreach (GameObject part in new GameObject[] { pk.mGORightNickname, pk.mGORightWin, pk.mGORightLose, pk.mGOTxtrRightIcon, pk.rightFigure, pk.mGOSprtRightReady }) {
				part.transform.parent = pk.mPanelRight.transform;
			}
		};
		// the toast: its root carries no script, its first child carries Toast (Toast.showToast reads child 0)
		Host.Prefabs["Toast"] = null;
		Host.PrefabParts["Toast"] = delegate(GameObject go) { go.transform.GetChild(0).gameObject.AddComponent<Toast>(); };
		// awards and toys
		Host.Prefabs["AwardCenter"] = typeof(AwardCenter2);
		Host.Prefabs["AwardExchangeNew"] = typeof(AwardExchange2);
		Host.Prefabs["AwardMySelf"] = typeof(AwardMySelf2);
		Host.Prefabs["AwardToyMap"] = typeof(AwardToyMap2);
		Host.Prefabs["AwardToyMapItem22"] = typeof(AwardToyMapItem2);
		Host.Prefabs["AwardTop"] = typeof(AwardTop2);
		Host.Prefabs["AwardCamerDialog1"] = typeof(AwardCamerDialog2);
		Host.Prefabs["AlertDialogFirework"] = typeof(AlertDialog2);
		Host.Prefabs["FavoritesDialog"] = typeof(AlertDialog2);
		Host.Prefabs["ShowOffItemNew"] = typeof(ShowOffItem);
		Host.Prefabs["LevelUpDialog"] = typeof(LevelUpAwardDialog);
		Host.PrefabParts["AwardCenterItem2"] = delegate(GameObject go) {
			for (int i = 0; i < 12; i++) {
				go.transform.FindChild("award" + i).gameObject.AddComponent<AwardGoodButton>();
			}
		};
		Host.PrefabParts["ExchangeDialogItem"] = delegate(GameObject go) { go.transform.FindChild("sprite").gameObject.AddComponent<ExchangeButton>(); };
		// set in code only, for the ones inside a machine (a prefab can't hold the scene's machine)
		Host.PrefabParts["MyToyStorage"] = delegate(GameObject go) { go.GetComponent<MyToyStorage>().mGOLevelCatcherObj = null; };
		Host.PrefabParts["FeedbackByGold"] = delegate(GameObject go) {
			FeedbackByGold f = go.GetComponent<FeedbackByGold>();
			f.closeObj = null;
			f.toastCamera = null;
		};
		// the store and payment
		Host.Prefabs["GameStore"] = typeof(GameStore2);
		Host.Prefabs["GameStoreItem"] = typeof(GameStoreItem2);
		Host.PrefabParts["GameStoreItem"] = delegate(GameObject go) {
			go.transform.FindChild("button").gameObject.AddComponent<GameStoreButton>().target = go;   // its click goes to the item
		};
		Host.Prefabs["AppstoreAlert"] = typeof(AppStoreAlert2);
		Host.Prefabs["VipZhongshenDialog"] = typeof(VipDialog);   // the lifetime member's dialog: nothing more to buy, only close
		Host.Prefabs["ShelfGrid"] = null;   // an empty root: its users add ShelfGrid themselves
		Host.Prefabs["AccountInfo"] = typeof(AccountInfoSetup);
		Host.Prefabs["CapsuleGuizeDialog"] = typeof(AlertDialog2);
		// main page, settings, help: the arrays their inspectors held
		Host.PrefabParts["MainPage"] = delegate(GameObject go) {
			MainPage2 m = go.GetComponent<MainPage2>();
			m.mGOPanelMachine = new GameObject[] { m.mGOPanelAward, m.mGOPanelPk, m.mGOPanelCapsule };
		};
		Host.PrefabParts["Setup2"] = delegate(GameObject go) {
			Setup2 s = go.GetComponent<Setup2>();
			s.mGOPanel = Children(go, "mGOPanel", 3);     // settings, info, about
			s.mGOSprt1 = Children(go, "mGOSprt1", 3);     // tab buttons
			s.mGOSprt2 = Children(go, "mGOSprt2", 6);     // two sprites a selected tab
			Checkbox(s.musicObj, go, "setMusic");
			Checkbox(s.soundObj, go, "setSound");
		};
		Host.PrefabParts["SystemSetting"] = delegate(GameObject go) {
			SystemSetting s = go.GetComponent<SystemSetting>();
			Checkbox(s.musicObj, go, "setMusic");
			Checkbox(s.soundObj, go, "setSound");
		};
		Host.PrefabParts["AccountInfo"] = delegate(GameObject go) {
			AccountInfoSetup s = go.GetComponent<AccountInfoSetup>();
			Checkbox(s.mGOCheckBoxBoy, go, "changeGenderBoy").startsChecked = false;   // the player's gender checks one when shown
			Checkbox(s.mGOCheckBoxGirl, go, "changeGenderGirl").startsChecked = false;
		};
		Host.PrefabParts["Help"] = delegate(GameObject go) {
			Help h = go.GetComponent<Help>();
			h.mGOBtns = Children(go, "mGOBtns", 3);
			h.mGOSprts = Children(go, "mGOSprts", 3);
		};
	}

	// a checkbox that tells the script when it changes
	static UICheckbox Checkbox(GameObject box, GameObject receiver, string function)
	{
		UICheckbox c = box.GetComponent<UICheckbox>();
		c.eventReceiver = receiver;
		c.functionName = function;
		return c;
	}

	static GameObject[] Children(GameObject go, string name, int n)
	{
		GameObject[] a = new GameObject[n];
		for (int i = 0; i < n; i++) {
			a[i] = go.transform.FindChild(name + i).gameObject;
		}
		return a;
	}

	/// <summary>
	/// A machine scene: the catcher script on "Manager" (LevelCatcher, or PKCatcher) with the machine it plays, the camera,
	/// the carriage "Motion" with the five claws, the chute, the floor, the toast camera, a TimeCounter; then the scene's extras.
	/// Geometry: toys lie at y 3..5 (Catcher.RANDOM_MIN/MAX), the claw moves in the bound box above them down to the floor,
	/// the chute sits in a corner below them, so contacts come only from the claw going down or from the console's `collide`.
	/// </summary>
	public static Catcher Machine(Type catcher, Action<Catcher> extras)
	{
		GameObject manager = Host.Placeholder("Manager", catcher, typeof(UpdateCountDown), typeof(AudioSource));
		Catcher c = manager.GetComponent<Catcher>();
		GameObject camera = Host.Placeholder("Main Camera", typeof(Camera), typeof(CameraControl), typeof(AudioListener));
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 7, -6);
		GameObject toast = Host.Placeholder("MachineToastCamera", typeof(Camera));
		Host.Placeholder("TimeCounter", typeof(TimeCounter));

		GameObject bound = Host.Placeholder("Bound");
		bound.transform.position = new Vector3(0, 4.5f, 0);
		bound.transform.localScale = new Vector3(3.2f, 4, 3.2f);
		GameObject chute = Host.Placeholder("Chute", typeof(ToyDropDetector), typeof(BoxCollider));
		chute.transform.position = new Vector3(-1.3f, 1, -1.3f);
		chute.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
		Wire(ref chute.GetComponent<ToyDropDetector>().receiver, manager);
		Host.Placeholder("Ground").tag = "ToyGround";
		GameObject casket = Host.Placeholder("Casket");
		casket.transform.position = new Vector3(0, 7, 0);

		GameObject motion = Host.Placeholder("Motion", typeof(MotionControl));
		motion.transform.position = new Vector3(0, 6.5f, 0);
		RopeTrack rope = Host.Placeholder("Rope", typeof(RopeTrack)).GetComponent<RopeTrack>();
		Wire(ref rope.top, casket);
		Wire(ref rope.bottom, motion);
		GameObject[] claws = new GameObject[5];
		for (int i = 0; i < 5; i++) {
			claws[i] = Host.Placeholder("Claw" + i);
			claws[i].tag = "ClawsParent";
			claws[i].transform.parent = motion.transform;
			claws[i].transform.localPosition = Vector3.zero;
			ClawForceControl force = claws[i].AddComponent<ClawForceControl>();
			foreach (GameObject part in new GameObject[] { force.claw1, force.claw2, force.claw3 }) {
				part.tag = "claws";
				part.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
				part.AddComponent<Rigidbody>().useGravity = false;
				part.AddComponent<ConstantForce>();
				part.AddComponent<BoxCollider>();
				part.AddComponent<StopCatcher>();
			}
			claws[i].SetActiveRecursively(i == 0);
		}
		MotionControl mc = motion.GetComponent<MotionControl>();
		Wire(ref mc.box, chute);
		Wire(ref mc.claw, claws[0]);
		Wire(ref mc.casket, casket);
		Wire(ref mc.bound, bound);
		Wire(ref mc.manager, manager);
		Wire(ref camera.GetComponent<CameraControl>().zoomTarget, claws[0]);

		Wire(ref c.mainCamera, camera);
		Wire(ref c.toastCamera, toast);
		Wire(ref c.motion, motion);
		Wire(ref c.claw, claws[0]);
		LevelCatcher lc = c as LevelCatcher;
		if (lc != null) {
			// the balance bar's refill countdown (its own label: Catcher.mGOLblCountdown is the big-reward countdown)
			manager.GetComponent<UpdateCountDown>().mGOLblCountdown = manager.transform.FindChild("mGOLblSilverCountdown").gameObject;
			// the refill's progress beside the coin count
			lc.coinCountProgress.AddComponent<AddSilverTimecounter>();
			// the claws by VIP (ChangeCatcher), the rope between carriage and claw
			lc.mChangeCatcher.mGOCatcher = claws;
			Wire(ref lc.mChangeCatcher.mGORepo, rope.gameObject);
			// LevelCatcher.Start reads it unguarded
			lc.mGOCountdown.AddComponent<BigRewardCountdown>();
			// the result panel: hidden until a toy is caught; its anchor goes with it
			lc.resultPanel.AddComponent<CatcherResult>();
			lc.resultPanelAnchor.transform.parent = lc.resultPanel.transform;
			lc.resultPanel.SetActiveRecursively(false);
			// the level-up dialog shows its panel, the anchor LevelCatcher watches
			lc.levelUpPanelAnchor.transform.parent = lc.mLevelUpDialog.mPanelLevelUp.transform;
			lc.mLevelUpDialog.mPanelLevelUp.SetActiveRecursively(false);
			// the claw choice with its five costs
			lc.changeCatcherCosts = new UILabel[5];
			lc.changeCatcherForces = new UILabel[5];
			for (int i = 0; i < 5; i++) {
				lc.changeCatcherCosts[i] = lc.changeCatcherPanel.transform.FindChild("cost" + i).gameObject.AddComponent<UILabel>();
				lc.changeCatcherForces[i] = lc.changeCatcherPanel.transform.FindChild("force" + i).gameObject.AddComponent<UILabel>();
			}
			lc.changeCatcherPanel.SetActiveRecursively(false);
			// the dialogs: the get-coin dialog goes into toysGrid, the shop into shopGrid, the message into dialogCamera
			lc.toysGrid.transform.parent = lc.toysPanel.transform;
			lc.toysPanel.SetActiveRecursively(false);
			lc.shopGrid.transform.parent = lc.shopPanel.transform;
			lc.shopGrid.AddComponent<InStoreGold>();   // the shop's shelf (OpenShop), paying as the store does
			lc.shopGrid.AddComponent<StorePayment>();
			lc.shopPanel.SetActiveRecursively(false);
			foreach (GameObject go in new GameObject[] { lc.dialogPanel, lc.dialogLabel, lc.gotoBtnObj }) {
				go.transform.parent = lc.dialogCamera.transform;
			}
			lc.dialogCamera.SetActiveRecursively(false);
			// the in-machine tutorial for a new player drives the guide panel LevelCatcher shows
			GameObject guide = Host.Placeholder("GuideSteps", typeof(GuideSteps));
			Wire(ref guide.GetComponent<GuideSteps>().mGuideUIPanel, lc.guidePanel);
		}
		if (extras != null) {
			extras(c);
		}
		return c;
	}

	// a field wired by the table: the blank child the placeholder rule made for it goes
	static void Wire(ref GameObject field, GameObject value)
	{
		UnityEngine.Object.Destroy(field);
		field = value;
	}
}
