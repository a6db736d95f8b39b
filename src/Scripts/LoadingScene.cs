/*
 * Shows a loading screen and then moves to the scene named in the static nextScene. The scene that
 * opens this one sets its static fields first, and Start reads them. If PrepareNext is set and the
 * target is one of the three catcher level scenes, the level's toys are fetched from the server
 * and each toy's asset bundle is downloaded in turn through a TaskFlow, which calls NextScene when
 * it finishes. A 20-second delayed NextScene is also scheduled whatever the server reply is. Other
 * targets wait a fixed delay. NextSceneCoroutine unloads unused assets for catcher scenes and sets
 * transition statics before calling SceneManager.GoToScene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using JsonFx.Json;

using UnityEngine;

public class LoadingScene : MonoBehaviour
{
	public GameObject animation;
	public GameObject animationBg;
	public UILabel tip;
	public GameObject loadingNewGuide;
	public GameObject anchorNewGuide;
	/// <summary>
	/// When true, Start preloads toys for catcher levels and uses a 5-second delay for the other
	/// scenes, instead of 3 seconds.
	/// </summary>
	public static bool PrepareNext = false;

	/// <summary>
	/// Read by PrepareNextScene for the three catcher level scenes, so it must be set before any of
	/// them is the next scene.
	/// </summary>
	public static UserLevel userlevel;
	public static FightInfo fightInfo;
	public static string rewardItemName;
	public static bool isExchageReward;
	
	/// <summary>
	/// When non-null, the tip describes the shop item instead of showing a random loading text.
	/// </summary>
	public static GoodItem selectGoodItem;

	public static string nextScene = null;
	
	void Start()
	{
		StartCoroutine(ScenesManager.freeMem());
		loadingNewGuide.SetActiveRecursively(false);
		if (tip != null)
		{
			if(selectGoodItem == null)
			{
				// Uses a random loading text from the config.
				tip.text = ConfigMgr.randomLoadingText();
			}
			else
			{
				// Type 0 puts the gold amount in the text, so good 500 shows 500 gold. Type 5 maps
				// good values 1, 10 and 100 to trial, monthly and lifetime membership. Any other
				// type or good value leaves the label's text as it was.
				if(selectGoodItem.type.Value == 0)
				{
					tip.text = "即将前往商城获取" + selectGoodItem.good + "金币";
				}
				if(selectGoodItem.type.Value == 5)
				{
					if(selectGoodItem.good == 1)
					{
						tip.text = "即将前往商城获取体验会员";
					}
					if(selectGoodItem.good == 10)
					{
						tip.text = "即将前往商城获取包月会员";
					}
					if(selectGoodItem.good == 100)
					{
						tip.text = "即将前往商城获取终身会员";
					}
				}
			}
		}
        RPC.onNetworkBad = null;

		if (PrepareNext)
		{
			PrepareNextScene(nextScene, 5f);
		}
		else
		{
			UnityUtil.DelayedCall<string>(this, 3.0f, NextScene, nextScene, null);
		}

		// The guide overlay is turned off above and shown again only for users still in the
		// new-user guide.
		if (UserManager.isNewGuide())
		{
			loadingNewGuide.SetActiveRecursively(true);
		}
	}
	
	/// <summary>
	/// The three catcher level cases need userlevel to be set. CatcherPK and every other scene only
	/// wait delayIfNoLoading seconds.
	/// </summary>
	void PrepareNextScene(string scene, float delayIfNoLoading)
	{
		switch (scene)
		{
		case "CatcherLevel":
			PrepareLoadToys(userlevel.levelType.Value, userlevel.levelNum.Value, scene);
			break;
		case "CatcherLevelGold":
			PrepareLoadToys(userlevel.levelType.Value, userlevel.levelNum.Value, scene);
			break;
		case "BigRewardLevel":
			PrepareLoadToys(userlevel.levelType.Value, userlevel.levelNum.Value, scene);
			break;
		case "CatcherPK":
			UnityUtil.DelayedCall<string>(this, delayIfNoLoading, NextScene, scene, null);
			break;
		default:
			UnityUtil.DelayedCall<string>(this, delayIfNoLoading, NextScene, scene, null);
			break;
		}
	}

	/// <summary>
	/// 提前准备Toys.缓存在内存中,下一个场景直接读取
	/// </summary>
	/// <param name="levelType">Level type.</param>
	/// <param name="levelNum">Level number.</param>
	/// <param name="scene">Scene.</param>
	void PrepareLoadToys(int levelType, int levelNum, string scene)
	{
		// A bad code, or missing or empty toy data, returns early without loading anything. The
		// finally block still schedules NextScene after 20 seconds, and the failure callback does
		// the same.
		WeltelixAPI.Play.getLevelRelativeToys(levelType, levelNum, new RPC.Callback(delegate(string res, WebHeaderCollection headers)
		{
			try
			{
				GetLevelRelativeToysResult result = JsonUtil.DeserializeObject<GetLevelRelativeToysResult>(res);
				if (result == null || result.code != 0)
				{
					return;
				}
				if (result.data == null || result.data.toys == null || result.data.toys.Count <= 0)
				{
					return;
				}
				LoadToys(scene, result.data.toys);
			}
			finally
			{
				UnityUtil.DelayedCall<string>(this, 20f, NextScene, scene, null);
			}
		}, delegate(string msg)
		{
			UnityUtil.DelayedCall<string>(this, 20f, NextScene, scene, null);
		}));
	}

	void LoadToys(string scene, List<Toy> toys)
	{
		// The flow's start callback frees memory, and its completion callback goes to the next
		// scene once every toy task has finished.
		TaskFlow.Flow flow = new TaskFlow.Flow(gameObject, null, new TaskFlow.Flow.OnStart(delegate()
        {
            StartCoroutine(ScenesManager.freeMem());
        }), delegate(System.Object result)
		{ 
			NextScene(scene);
		}, null);
		
		foreach (var toy in toys)
		{
			if (toy == null)
			{
				continue;
			}
			// One task per non-null toy, each fetching that toy's asset bundle by assetUrl.
			flow.add(toy, delegate(System.Object lastResult, System.Object obj, TaskFlow.Finisher finisher)
			{
				var t = obj as Toy;
				AssetBundleMgr.get(gameObject, t.assetUrl, null, delegate(string url, AssetBundle bundle, System.Object tag)
				{
					try
					{
						if (bundle == null)
						{
							Debug.Log("AssetBundle null:" + url);
							return;
						}
					}
					finally
					{
						// Calling finish in finally, and in the error callback, lets the flow move
						// on even when a bundle is null or fails to download.
						StartCoroutine(finisher.finish(null, 0.1f));
					}
				}, delegate(string url, string msg, System.Object tag)
				{
					StartCoroutine(finisher.finish(null, 0.1f));
				});
			});
		}
		
		flow.run();
	}

	void NextScene(string scene)
	{
		StartCoroutine(NextSceneCoroutine(scene));
	}

	IEnumerator NextSceneCoroutine(string scene)
	{
		// For catcher scenes the tip and animation are removed, and the background is shown while
		// unused assets are unloaded. The yield waits for the unload to finish before the scene
		// changes.
		var needUnload = SceneManager.IsCatcherScence(scene);
		if (needUnload)
		{
			if (tip != null)
				Destroy(tip.gameObject);
			if (animation != null)
				Destroy(animation);
			if (animationBg != null)
				animationBg.active = true;
			
			var ao = Resources.UnloadUnusedAssets();
			yield return ao;
		}

		switch (scene)
		{
		// Each catcher case sets the back scene to ScenesMain and sets a transition destination
		// with a 3-second delay. It then goes to the scene itself.
		case "CatcherLevel":
			Catcher.backScene = "ScenesMain";
			TransitionScene.destination = "CatcherLevel";
			TransitionScene.delay = 3.0f;
			Clear();
			SceneManager.GoToScene("CatcherLevel");
			break;
		case "CatcherLevelGold":
			Catcher.backScene = "ScenesMain";
			TransitionScene.destination = "CatcherLevelGold";
			TransitionScene.delay = 3.0f;
			Clear();
			SceneManager.GoToScene("CatcherLevelGold");
			break;
		case "BigRewardLevel":
			Catcher.backScene = "ScenesMain";
			TransitionScene.destination = "BigRewardLevel";
			TransitionScene.delay = 3.0f;
			Clear();
			SceneManager.GoToScene("BigRewardLevel");
			break;
		case "CatcherPK":
			// Passes the fight info set by the caller on to the PK scene.
			PKCatcher.fightInfo = fightInfo;
			
			Catcher.backScene = "ScenesMain";
			TransitionScene.destination = "CatcherPK";
			TransitionScene.delay = 3.0f;
			Clear();
			SceneManager.GoToScene("CatcherPK");
			break;
		default:
			Clear();
			SceneManager.GoToScene(scene);
			break;
		}
	}
	

	/// <summary>
	/// Destroys the new-guide anchor, if it is present, just before the scene changes.
	/// </summary>
	void Clear()
	{
		if (anchorNewGuide != null)
		{
			Destroy(anchorNewGuide);
		}
	}
}
