/*
 * Runs a four-step tutorial overlay. On a frame after a refresh is requested, it hides all four
 * panels, then shows the first one whose step NewGuide2 still reports as unseen, or deactivates
 * the whole object if none are left. Calling step marks the showing panel's step as seen through
 * NewGuide2 and requests another refresh, so the next frame moves on to whichever step is still
 * pending.
 */
using UnityEngine;

public class CatcherLevelGoldGuide2 : MonoBehaviour
{
	
	public GameObject mGOPanel1;
	public GameObject mGOPanel2;
	public GameObject mGOPanel3;
	public GameObject mGOPanel4;

	private int mCurrentStep = 0;

	/// <summary>
	/// Starts true so the first Update picks a panel. It is cleared after each pick, so the choice
	/// runs once per request rather than every frame.
	/// </summary>
	private bool mUpdate = true;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (mUpdate)
		{
			mGOPanel1.SetActiveRecursively (false);
			mGOPanel2.SetActiveRecursively (false);
			mGOPanel3.SetActiveRecursively (false);
			mGOPanel4.SetActiveRecursively (false);
			
			if (NewGuide2.shouldShow (NewGuide2.Keys.CatcherLevelGold, NewGuide2.Field.CatcherLevelGold1))
			{
				mGOPanel1.SetActiveRecursively (true);
				mCurrentStep = 0;
				mGOPanel2.SetActiveRecursively (false);
				mGOPanel3.SetActiveRecursively (false);
				mGOPanel4.SetActiveRecursively (false);
			}
			else if (NewGuide2.shouldShow (NewGuide2.Keys.CatcherLevelGold, NewGuide2.Field.CatcherLevelGold2))
			{
				mGOPanel1.SetActiveRecursively (false);
				mGOPanel2.SetActiveRecursively (true);
				mCurrentStep = 1;
				mGOPanel3.SetActiveRecursively (false);
				mGOPanel4.SetActiveRecursively (false);
			}
			else if (NewGuide2.shouldShow (NewGuide2.Keys.CatcherLevelGold, NewGuide2.Field.CatcherLevelGold3))
			{
				mGOPanel1.SetActiveRecursively (false);
				mGOPanel2.SetActiveRecursively (false);
				mGOPanel3.SetActiveRecursively (true);
				mCurrentStep = 2;
				mGOPanel4.SetActiveRecursively (false);
			}
			else if (NewGuide2.shouldShow (NewGuide2.Keys.CatcherLevelGold, NewGuide2.Field.CatcherLevelGold4))
			{
				mGOPanel1.SetActiveRecursively (false);
				mGOPanel2.SetActiveRecursively (false);
				mGOPanel3.SetActiveRecursively (false);
				mGOPanel4.SetActiveRecursively (true);
				mCurrentStep = 3;
			}
			else
			{
				gameObject.SetActiveRecursively (false);
			}
			
			mUpdate = false;
		}
	}
	
	public void step()
	{
		Debug.Log ("Step: " + mCurrentStep);
		// The switch uses the value before the increment, so 1 runs step2 and leaves 2. Values
		// above 3 match no case.
		switch (mCurrentStep++)
		{
		case 0:
			step1 ();
			break;
		case 1:
			step2 ();
			break;
		case 2:
			step3 ();
			break;
		case 3:
			step4 ();
			break;
		}
		// Re-arms Update so the panel for the next unseen step replaces the current one.
		mUpdate = true;
	}

	public void step1()
	{
		NewGuide2.hadShown (NewGuide2.Keys.CatcherLevelGold, NewGuide2.Field.CatcherLevelGold1);
	}
	
	public void step2()
	{
		NewGuide2.hadShown (NewGuide2.Keys.CatcherLevelGold, NewGuide2.Field.CatcherLevelGold2);
	}
	
	public void step3()
	{
		NewGuide2.hadShown (NewGuide2.Keys.CatcherLevelGold, NewGuide2.Field.CatcherLevelGold3);
	}
	
	public void step4()
	{
		NewGuide2.hadShown (NewGuide2.Keys.CatcherLevelGold, NewGuide2.Field.CatcherLevelGold4);
		// Unity does not call Update on an inactive object, so the refresh that step requests
		// after this has no effect.
		gameObject.SetActiveRecursively (false);
	}
}
