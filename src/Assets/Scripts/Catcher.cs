/*
 * Runs a claw-machine round: it tracks the round phase, sets up the control panel, claw motion and
 * camera, loads toy asset bundles into the scene at spaced random positions, and passes
 * directional input through the camera. InitControls must run before MoveCatcher, StartCatch or
 * UpdateMotionControlPanel, because it fills mControlPanel, mMotionControl and mCameraControl,
 * which those methods use without null checks. Toy data is kept as Toy/ToyInfo pairs in mToyInfos,
 * and the spawned objects go in mToyObjects; DestoryAllToys empties both lists. While toys load,
 * mIsReady is false and the cover is shown; a successful load hides the cover five seconds later.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

using static TaskFlow;
using static WeltelixAPI;

public class Catcher : MonoBehaviour
{
	/// <summary>
	/// Round phases. canMoveCatcher allows claw movement only while the state is USER_CONTROL.
	/// </summary>
	public enum GameState
	{
		WAIT, // Wait for coin
		DROP_COIN, // Coin dropping
		USER_CONTROL, // User control claw, wait for action
		DROP_CATCHER, // Claw dropping
		STOP, // game result
	}
	protected GameState mGameState = GameState.WAIT;
	public static string backScene = null;
	/// <summary>
	/// Bounds handed to GameUtil.randomPosition in AddToyToScene. RANDOM_MIN_DISTANCE is passed
	/// only by the overload that also takes the list of recent positions, which is used during
	/// batch loading.
	/// </summary>
	private static Vector3 RANDOM_MIN = new Vector3(-0.7f, 3.5f, -0.7f);
	private static Vector3 RANDOM_MAX = new Vector3(1.4f, 4.5f, 1.4f);
	private static Vector3 RANDOM_CORNER = new Vector3(0, 1000, 0);
	private static float RANDOM_MIN_DISTANCE = 1.5f;

	protected bool mIsCatched = false;
	protected bool mCanMoveCatcher = false;

	public GameObject mainCamera;
	public LevelConfig mLevelConfig = null;
	public GameObject toastCamera;

	public GameObject motion;
	public GameObject cover;
	public GameObject claw;

	public GameObject hintHand;

	protected MotionControl mMotionControl;
	protected CameraControl mCameraControl;
	protected ControlPanel mControlPanel;

	private AudioClip mCoinClip;
	private AudioClip mCatchStartClip;
	private AudioClip mCatchUpClip;
	private AudioClip mCatchFailClip;
	private AudioClip mShowToyUpClip;
	private AudioClip mRefreshClip;

	protected List<KeyValuePair<Toy, ToyInfo>> mToyInfos = new List<KeyValuePair<Toy, ToyInfo>>();
	protected List<GameObject> mToyObjects = new List<GameObject>();

	/// <summary>
	/// Set false while toy bundles load and back to true once loading ends or fails.
	/// </summary>
	protected bool mIsReady = true;
	protected CatcherConfig mCatcherConfig;
	public static int mCatcherLevel;

	public BigRewardCountdown mBigRewardCountdown;
	public Toy mBigRewardToy;
	public GameObject mBigRewardToyGameObject;
	public GameObject mGOTxtrBigReward;
	public GameObject mGOLblCountdown;

	public CatcherConfig GetCatcherConfig
	{
		get{return mCatcherConfig;}
	}

	/// <summary>
	/// EnableClaw(true) alone is not enough: the state must also be USER_CONTROL, or this returns
	/// false.
	/// </summary>
	public bool canMoveCatcher
	{
		get{ return mCanMoveCatcher && (this.mGameState == GameState.USER_CONTROL); }
	}

	public virtual bool IsPanelShow()
	{
		return false;
	}

	public void setClaw(GameObject c)
	{
		this.claw = c;
	}

	/// <summary>
	/// Calling this again adds another ControlPanel component, because AddComponent does not reuse
	/// an existing one. The camera control is found by scene search, so one must already exist in
	/// the scene.
	/// </summary>
	protected void InitControls(bool isFight = false)
	{
		this.mControlPanel = gameObject.AddComponent<ControlPanel>();
		this.mControlPanel.isFight = isFight;

		MotionControl motion = this.motion.GetComponent<MotionControl>();
		this.mMotionControl = motion;

		this.mCameraControl = FindObjectOfType(typeof(CameraControl)) as CameraControl;
		CloseHintHand();

		mCoinClip = AudioMgr.getSoundEffectAudioClip("coin");
		mCatchStartClip = null;
		mCatchUpClip = AudioMgr.getSoundEffectAudioClip("catch_up");
		mCatchFailClip = AudioMgr.getSoundEffectAudioClip("catch_fail");
		mShowToyUpClip = AudioMgr.getSoundEffectAudioClip("show_toy_up");
		mRefreshClip = AudioMgr.getSoundEffectAudioClip("refresh");

		// Background music starts two seconds after setup rather than immediately.
		UnityUtil.DelayedCall(this, 2, AudioMgr.PlaySoundBackground, gameObject, "bg", null);

		AudioMgr.configSceneButtonSound();

		// Assigns the static RPC.onNetworkBad hook, replacing any handler set earlier, so network
		// failures anywhere show this scene's toast.
		RPC.onNetworkBad = delegate() {
			ShowToast("亲，网络不给力哦~", "xiaoxiong_2");
		};
	}

	/// <summary>
	/// Shows a toast for 2 at the origin. The overload below takes the delay and places the toast
	/// 219.53 units higher.
	/// </summary>
	public void ShowToast(string toast, string type)
	{
		Toast.showToast(toastCamera, toast, 2, new Vector3(0, 0, 0), "xiaoxiong");
	}

	public void ShowToast(string toast, long delay, string type)
	{
		Toast.showToast(toastCamera, toast, delay, new Vector3(0, 219.53f, 0), "xiaoxiong");
	}

	public void PlaySoundEffectCoin()
	{
		AudioMgr.PlaySoundEffect(mCoinClip);
	}

	public void PlaySoundEffectCatchStart()
	{
		AudioMgr.PlaySoundEffect(mCatchStartClip);
	}

	public void PlaySoundEffectCatchUp()
	{
		AudioMgr.PlaySoundEffect(mCatchUpClip, 0.1f);
	}

	public void PlaySoundEffectCatchFail()
	{
		AudioMgr.PlaySoundEffect(mCatchFailClip, 0.2f);
	}

	public void PlaySoundEffectShowToyUp()
	{
		AudioMgr.PlaySoundEffect(mShowToyUpClip);
	}

	public void PlaySoundEffectRefresh()
	{
		AudioMgr.PlaySoundEffect(mRefreshClip, 0.2f);
	}

	/// <summary>
	/// Needs an object tagged ToyGround. The explosion sits at that ground's height, centred at x =
	/// z = 0, and is destroyed after 5 seconds.
	/// </summary>
	protected void StartParticleExplosion()
	{
		GameObject p = Util.LoadPrefab("Particles/explosion");
		p.tag = "explosion";
		Vector3 pos = GameObject.FindGameObjectWithTag("ToyGround").transform.position;
		p.transform.position = new Vector3(0, pos.y, 0);

		DestroyObject(p, 5);
	}

	/// <summary>
	/// Must run as a coroutine: it blocks claw movement for delay seconds and then allows it again.
	/// </summary>
	protected IEnumerator EnableClawWithDelay(float delay)
	{
		EnableClaw(false);
		yield return new WaitForSeconds(delay);
		EnableClaw(true);
	}

	/// <summary>
	/// Only mCanMoveCatcher changes here, so the effect is seen through canMoveCatcher.
	/// </summary>
	protected void EnableClaw(bool enable)
	{
		Rigidbody rigidbody = claw.GetComponent<Rigidbody>();
		this.mCanMoveCatcher = enable;
	}

	protected void EnableCover(bool enable)
	{
		cover.SetActiveRecursively(enable);
	}

	/// <summary>
	/// A delay of zero or less applies at once; any positive delay schedules the same call through
	/// UnityUtil.DelayedCall.
	/// </summary>
	protected void EnableCover(bool enable, float delay)
	{
		if (delay <= 0)
		{
			EnableCover(enable);
		}
		else
		{
			UnityUtil.DelayedCall(this, delay, this.EnableCover, enable, null);
		}
	}

	/// <summary>
	/// Switches to the faster background track, starts the claw's descent and zooms the camera in,
	/// in that order.
	/// </summary>
	protected void StartCatch()
	{
		AudioMgr.PlaySoundBackground(gameObject, "bg_quick");
		mMotionControl.BeginCatchDown();
		mCameraControl.ZoomIn();
	}

	/// <summary>
	/// Both lists are cleared, so GetToy and GetToyInfo return null for every id afterwards.
	/// </summary>
	protected void DestoryAllToys()
	{
		for (int i = 0; i < mToyObjects.Count; ++i)
				DestroyObject(mToyObjects[i]);
		mToyObjects.Clear();
		
		mToyInfos.Clear();
	}

	/// <summary>
	/// Returns the first Toy and the first ToyInfo whose id matches guide.toyId. Either side of the
	/// pair is null when no match is found.
	/// </summary>
	private KeyValuePair<Toy, ToyInfo> getToyInfoKV(GuideResult.Guide guide, List<Toy> toys, List<ToyInfo> toyInfos)
	{
		Toy toy = null;
		foreach(Toy _toy in toys)
		{
			if(_toy.id.Value == guide.toyId)
			{
				toy = _toy;
				break;
			}
		}
		ToyInfo toyInfo = null;
		foreach(ToyInfo _toyInfo in toyInfos)
		{
			if(_toyInfo.id.id.Value == guide.toyId)
			{
				toyInfo = _toyInfo;
				break;
			}
		}
		return new KeyValuePair<Toy, ToyInfo>(toy, toyInfo);
	}

	/// <summary>
	/// Appends pairs by index, toys[i] with toyInfos[i]. toyInfos needs at least toys.Count
	/// entries, or the indexer throws ArgumentOutOfRangeException. A null toys list adds nothing.
	/// </summary>
	protected void AddToys(List<Toy> toys, List<ToyInfo> toyInfos)
	{
		if (toys == null)
		{
			return;
		}
		for (int i = 0; i < toys.Count; i ++)
		{
			mToyInfos.Add(new KeyValuePair<Toy, ToyInfo>(toys[i], toyInfos[i]));
		}
	}

	/// <summary>
	/// Linear scan through mToyInfos; pairs with a null Toy or null id are skipped, and the first
	/// match wins.
	/// </summary>
	protected Toy GetToy(long toyId)
	{
		foreach (KeyValuePair<Toy, ToyInfo> toyInfo in mToyInfos)
		{
			if (toyInfo.Key != null && toyInfo.Key.id != null && toyInfo.Key.id == toyId)
			{
				return toyInfo.Key;
			}
		}
		return null;
	}

	protected ToyInfo GetToyInfo(long toyId)
	{
		foreach (KeyValuePair<Toy, ToyInfo> toyInfo in mToyInfos)
		{
			if (toyInfo.Key != null && toyInfo.Key.id != null && toyInfo.Key.id == toyId)
			{
				return toyInfo.Value;
			}
		}
		return null;
	}

	/// <summary>
	/// Coroutine: after 0.5 s it queues one Flow task per non-null Toy. The first Flow delegate
	/// shows the cover and clears mIsReady; the second sets mIsReady and hides the cover after 5 s.
	/// positions is shared by every task's callback, so each toy is spaced from those placed just
	/// before it.
	/// </summary>
	protected IEnumerator LoadToys()
	{
		mIsReady = false;

		yield return new WaitForSeconds(0.5f);

		List<Vector3> positions = new List<Vector3>();

		Flow taskFlow = new Flow(gameObject, null,
			delegate
			{
				mIsReady = false;
				EnableCover(true);
			},
			delegate
			{
				mIsReady = true;
				EnableCover(false, 5);
			},
			null);

		taskFlow.timeout = 1;
		foreach (KeyValuePair<Toy, ToyInfo> pair in mToyInfos)
		{
			Toy toy = pair.Key;
			if (toy == null) continue;
			taskFlow.add(toy,
				delegate(object lastResult, object obj, Finisher finisher)
				{
					Toy t = obj as Toy;
					AssetBundleMgr.get(gameObject, t.assetUrl,
						null,
						delegate(string url, AssetBundle bundle, object tag)
						{
							// The finally block calls finisher.finish even when the bundle or
							// instance is null or AddToyToScene throws, so the flow moves on to
							// the next toy.
							try
							{
								if (bundle == null)
								{
									return;
								}

								long begin = Util.getCurrentTimeInMilliseconds();
								GameObject go = Instantiate(bundle.mainAsset) as GameObject;
								if (go == null)
								{
									return;
								}

								AddToyToScene(go, t, positions);
							}
							finally
							{
								StartCoroutine(finisher.finish(null, 0.1f));
							}
						},
						delegate(string url, string msg, object tag)
						{
							// A download error also finishes the task, so one failed toy does not
							// stop the rest from loading.
							StartCoroutine(finisher.finish(null, 0.1f));
						});
				}
				);
		}
		
		taskFlow.run();
	}

	/// <summary>
	/// Restores mIsReady in both callbacks: success hides the cover after 5 s, and an error hides
	/// it at once. No positions list is passed, so the toy is placed without the distance check.
	/// </summary>
	protected void LoadOneToy(Toy toy)
	{
		mIsReady = false;
		EnableCover(true);

		AssetBundleMgr.get(gameObject, toy.assetUrl,
			null,
			delegate(string url, AssetBundle bundle, object tag)
			{
				mIsReady = true;
				EnableCover(false, 5);

				if (bundle == null)
				{
					return;
				}

				GameObject go = Instantiate(bundle.mainAsset) as GameObject;
				if (go == null)
				{
					return;
				}

				AddToyToScene(go, toy);
			},
			delegate(string url, string msg, object tag)
			{
				mIsReady = true;
				EnableCover(false);
			});
	}

	/// <summary>
	/// Tags the object, gives it physics, and positions it. ToyHolder and ToyCollision then link it
	/// back to its Toy, this catcher and the motion control.
	/// </summary>
	protected void AddToyToScene(GameObject go, Toy toy, List<Vector3> positions = null)
	{
		go.tag = "Toy";
		const float mass = 10;
		const float size = 10;
		GameUtil.initToyObject(go, mass, size);
		Vector3 position = (positions != null) ? GameUtil.randomPosition(positions, RANDOM_MIN, RANDOM_MAX, RANDOM_CORNER, RANDOM_MIN_DISTANCE)
			: GameUtil.randomPosition(RANDOM_MIN, RANDOM_MAX, RANDOM_CORNER);
		go.transform.position = position;

		ToyHolder holder = go.AddComponent<ToyHolder>();
		holder.held = toy;

		ToyCollision collision = go.AddComponent<ToyCollision>();
		collision.setMotionControl(mMotionControl);
		collision.setCatcher(this);
		collision.setToy(toy);

		// Keeps only the three most recent positions. For example, [a,b,c] plus d becomes [b,c,d],
		// so spacing is checked against the last three toys only.
		if (positions != null)
		{
			while (positions.Count >= 3)
			{
				positions.RemoveAt(0);
			}
			positions.Add(position);
		}

		mToyObjects.Add(go);
	}

	/// <summary>
	/// Blocks the claw for 3 s while every toy is destroyed and the explosion plays.
	/// </summary>
	protected void ClearAllToys()
	{
		StartCoroutine(EnableClawWithDelay(3));
		DestoryAllToys();
		StartParticleExplosion();
	}

	/// <summary>
	/// Each on-screen direction is mapped through the camera to an absolute one, and its button is
	/// enabled only if the claw can move that way, so the buttons follow the camera's rotation.
	/// </summary>
	protected void UpdateMotionControlPanel()
	{
		foreach (MotionControl.Direction d in Enum.GetValues(typeof (MotionControl.Direction)))
		{
			mControlPanel.EnableDirection(d, mMotionControl.CanMoveTo(mCameraControl.GetAbsoluteDirection(d)));
		}
	}

	protected void OnCameraChanged()
	{
		UpdateMotionControlPanel();
	}

	/// <summary>
	/// Input directions are relative to the camera. The buttons are refreshed after each move
	/// because the new position changes which moves are possible.
	/// </summary>
	public void MoveCatcher(MotionControl.Direction d)
	{
		mMotionControl.Move(mCameraControl.GetAbsoluteDirection(d));
		UpdateMotionControlPanel();
	}

	protected void CloseHintHand()
	{
		if (hintHand != null)
		{
			Destroy(hintHand);
			hintHand = null;
		}
	}

	/// <summary>
	/// backScene only decides whether to leave; the destination is always LoadingScene, with Main2
	/// as the next scene and a fixed return page.
	/// </summary>
	protected void GoBack()
	{
		if (backScene != null)
		{
			LoadingScene.nextScene = "Main2";
			Scenes2.ReturnPage = "Prefab/NewUI2/MainPage";
			SceneManager.GoToScene("LoadingScene");
		}
	}
}
