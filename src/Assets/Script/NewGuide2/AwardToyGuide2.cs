/*
 * Drives the four-step award-exchange guide. On any frame with mUpdate set, it hides all four
 * panels, shows only the first step NewGuide2 still reports unseen, then clears mUpdate. Each
 * stepN handler marks its own step seen and sets mUpdate, so the following frame advances to the
 * next panel; step4 also dismisses the dialog through ScenesManager2.
 */
using UnityEngine;

public class AwardExchangeGuide2 : MonoBehaviour
{
	
	public GameObject mGOPanel1;
	public GameObject mGOPanel2;
	public GameObject mGOPanel3;
	public GameObject mGOPanel4;
	
	/// <summary>
	/// Starts true so the first Update picks a panel; the step handlers set it again to force a
	/// re-check.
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
			
			// Steps are tested in order 1 to 4, so a later step is never shown while an earlier
			// one is unmarked; with all four marked, or outside the guide, every panel stays
			// hidden.
			if (NewGuide2.shouldShow (NewGuide2.Keys.AwardExchange, NewGuide2.Field.AwardExchange1))
			{
				mGOPanel1.SetActiveRecursively (true);
				mGOPanel2.SetActiveRecursively (false);
				mGOPanel3.SetActiveRecursively (false);
				mGOPanel4.SetActiveRecursively (false);
			}
			else if (NewGuide2.shouldShow (NewGuide2.Keys.AwardExchange, NewGuide2.Field.AwardExchange2))
			{
				mGOPanel1.SetActiveRecursively (false);
				mGOPanel2.SetActiveRecursively (true);
				mGOPanel3.SetActiveRecursively (false);
				mGOPanel4.SetActiveRecursively (false);
			}
			else if (NewGuide2.shouldShow (NewGuide2.Keys.AwardExchange, NewGuide2.Field.AwardExchange3))
			{
				mGOPanel1.SetActiveRecursively (false);
				mGOPanel2.SetActiveRecursively (false);
				mGOPanel3.SetActiveRecursively (true);
				mGOPanel4.SetActiveRecursively (false);
			}
			else if (NewGuide2.shouldShow (NewGuide2.Keys.AwardExchange, NewGuide2.Field.AwardExchange4))
			{
				mGOPanel1.SetActiveRecursively (false);
				mGOPanel2.SetActiveRecursively (false);
				mGOPanel3.SetActiveRecursively (false);
				mGOPanel4.SetActiveRecursively (true);
			}
			
			mUpdate = false;
		}
	}
	
	public void step1()
	{
		NewGuide2.hadShown (NewGuide2.Keys.AwardExchange, NewGuide2.Field.AwardExchange1);
		mUpdate = true;
	}
	
	public void step2()
	{
		NewGuide2.hadShown (NewGuide2.Keys.AwardExchange, NewGuide2.Field.AwardExchange2);
		mUpdate = true;
	}
	
	public void step3()
	{
		NewGuide2.hadShown (NewGuide2.Keys.AwardExchange, NewGuide2.Field.AwardExchange3);
		mUpdate = true;
	}
	
	public void step4()
	{
		NewGuide2.hadShown (NewGuide2.Keys.AwardExchange, NewGuide2.Field.AwardExchange4);
		ScenesManager2.dismissDialog ();
		mUpdate = true;
	}
}
