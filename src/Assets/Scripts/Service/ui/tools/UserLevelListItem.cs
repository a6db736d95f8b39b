/*
 * Shows a user's level as a foldable list of toys, each with its icon and owned count.
 * UserLevleAdapter supplies the rows to AutoSizeBackground from the level data. The first Update
 * after setLvls builds the level, the adapter and the click handler, then calls the virtual
 * setupTopPanel and OnUpdate hooks for subclasses. A tapped row opens a toy model view that grows
 * out of that row.
 */
using UnityEngine;

public class UserLevelListItem : MonoBehaviour
{
	public class UserLevleAdapter : AutoSizeBGAdapter
	{
		private UserLevel mUserLvl;

		public UserLevleAdapter(UserLevel uLvl)
		{
			mUserLvl = uLvl;
		}

		public override int getLength()
		{
			// The row count is 0 when there is no user level or LevelManager has no matching
			// level.
			int result = 0;
			if (mUserLvl != null)
			{
				Level level = LevelManager.GetLevel(mUserLvl.levelType.Value, mUserLvl.levelNum.Value);
				if (level != null)
				{
					result = level.getToyCount();
				}
			}
			return result;
		}

		public override GameObject getView(int index)
		{
			if (mUserLvl != null)
			{
				GameObject gameObject = Util.LoadPrefab("Prefab/NewUI/LevelListItem");
				NewStyleLevelListItem component = gameObject.GetComponent<NewStyleLevelListItem>();
				if (component != null)
				{
					Level level = LevelManager.GetLevel(mUserLvl.levelType.Value, mUserLvl.levelNum.Value);
					if (level != null)
					{
						component.url = level.getToyIconUrl(index);
					}
					// A toy with no stored count shows as "x0".
					component.content = "x" + (!mUserLvl.getToyCount(index).HasValue ? 0 : mUserLvl.getToyCount(index));
				}
				return gameObject;
			}
			return null;
		}
	}

	protected UserLevel mUserLevel;

	protected Level mLevel;

	public bool inMachine;

	public AutoSizeBackground mAutoSizeBG;

	private UserLevleAdapter mAdapter;

	protected LevelCatcher mLevelCatcher;

	private bool mUpdate = true;

	public bool IsFolded
	{
		get
		{
			return (!(mAutoSizeBG == null)) ? mAutoSizeBG.IsFolded : false;
		}
		set
		{
			// The setter can run before Start, so it finds the background and hooks its fold
			// callbacks on its own.
			if (mAutoSizeBG == null)
			{
				mAutoSizeBG = GetComponentInChildren<AutoSizeBackground>();
				mAutoSizeBG.mHideEnd = hideEnd;
				mAutoSizeBG.mShowMoreEnd = showMoreEnd;
			}
			if (mAutoSizeBG != null)
			{
				mAutoSizeBG.IsFolded = value;
			}
		}
	}

	public void setLevelCatcher(LevelCatcher catcher)
	{
		mLevelCatcher = catcher;
	}

	public void setLvls(UserLevel userLvl)
	{
		mUserLevel = userLvl;
	}

	private void Start()
	{
		mAutoSizeBG = GetComponentInChildren<AutoSizeBackground>();
		mAutoSizeBG.mHideEnd = hideEnd;
		mAutoSizeBG.mShowMoreEnd = showMoreEnd;
		OnStart();
	}

	public virtual void OnStart()
	{
	}

	private void Update()
	{
		// mUpdate is never set back to true, so after the first build a later setLvls does not
		// rebuild the list.
		if (mUpdate && mUserLevel != null)
		{
			if (mLevel == null)
			{
				mLevel = LevelManager.GetLevel(mUserLevel.levelType.Value, mUserLevel.levelNum.Value);
			}
			if (mAdapter == null)
			{
				mAdapter = new UserLevleAdapter(mUserLevel);
			}
			setupTopPanel();
			mAutoSizeBG.setAdapter(mAdapter);
			mAutoSizeBG.setOnItemClicked(OnItemClicked);
			OnUpdate();
			mUpdate = false;
		}
	}

	protected virtual void setupTopPanel()
	{
	}

	public void OnItemClicked(GameObject go, int index)
	{
		// Rows do nothing while inMachine is true.
		if (!inMachine)
		{
			GameObject gameObject = Util.LoadPrefab("Prefab/NewUI/ShowToyModel");
			ShowToyModel component = gameObject.GetComponent<ShowToyModel>();
			component.modelUrl = mLevel.getToyModelUrl(index);
			component.toyId = mLevel.getToyId(index);
			component.index = index;
			component.setUserLevel(mUserLevel);
			// The model starts at the row's second child at zero scale and moves to its own
			// position at full scale over 0.5 s; the position tween is returned.
			component.showAnim = (GameObject goo) => {
				if (goo != null)
				{
					Vector3 position = goo.transform.position;
					goo.transform.position = go.transform.GetChild(1).transform.position;
					goo.transform.localScale = new Vector3(0f, 0f, 0f);
					TweenPositionWorld tweenPositionWorld = TweenPositionWorld.Begin(goo, 0.5f, position);
					tweenPositionWorld.method = UITweener.Method.EaseOut;
					TweenScale tweenScale = TweenScale.Begin(goo, 0.5f, new Vector3(1f, 1f, 1f));
					tweenScale.method = UITweener.Method.EaseOut;
					return tweenPositionWorld;
				}
				return null;
			};
			// Hiding reverses the show: it moves back to the row's second child and shrinks to
			// zero over 0.5 s.
			component.hideAnim = (GameObject goo) => {
				if (goo != null)
				{
					TweenPositionWorld tweenPositionWorld2 = TweenPositionWorld.Begin(goo, 0.5f, go.transform.GetChild(1).transform.position);
					tweenPositionWorld2.method = UITweener.Method.EaseIn;
					TweenScale tweenScale2 = TweenScale.Begin(goo, 0.5f, new Vector3(0f, 0f, 0f));
					tweenScale2.method = UITweener.Method.EaseIn;
					return tweenPositionWorld2;
				}
				return null;
			};
			ScenesManager.switchDialogItem(gameObject);
		}
	}

	public virtual void showMoreEnd()
	{
	}

	public virtual void hideEnd()
	{
	}

	public virtual void OnUpdate()
	{
	}
}
