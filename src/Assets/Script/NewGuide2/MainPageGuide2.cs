/*
 * Runs the eight-step main-page guide. Whenever mUpdate is set, Update hides all eight panels,
 * shows the panel for the first step NewGuide2 still reports unseen and clears the flag. The
 * odd-numbered handlers mark their step and set mUpdate so the next panel appears on the next
 * frame. The even-numbered ones mark their step and close the dialog through ScenesManager2
 * instead, so the following step waits until the component is enabled again and OnEnable sets
 * mUpdate.
 */
using UnityEngine;

public class MainPageGuide2 : MonoBehaviour
{
	
	public GameObject mGOPanel1;
	public GameObject mGOPanel2;
	public GameObject mGOPanel3;
	public GameObject mGOPanel4;
	public GameObject mGOPanel5;
	public GameObject mGOPanel6;
	public GameObject mGOPanel7;
	public GameObject mGOPanel8;
	
	/// <summary>
	/// Starts true so the first frame selects a panel; it is set again by OnEnable and by the
	/// odd-numbered step handlers.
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
			// Clearing every panel first ensures no stale panel stays on when all eight steps are
			// marked or the guide is inactive.
			mGOPanel1.SetActiveRecursively (false);
			mGOPanel2.SetActiveRecursively (false);
			mGOPanel3.SetActiveRecursively (false);
			mGOPanel4.SetActiveRecursively (false);
			mGOPanel5.SetActiveRecursively (false);
			mGOPanel6.SetActiveRecursively (false);
			mGOPanel7.SetActiveRecursively (false);
			mGOPanel8.SetActiveRecursively (false);
			
			// Steps are checked 1 through 8 and the first unmarked one wins; for example, with
			// MainPage1 and MainPage2 marked, only panel 3 is shown.
			if (NewGuide2.shouldShow (NewGuide2.Keys.MainPage, NewGuide2.Field.MainPage1))
			{
				mGOPanel1.SetActiveRecursively (true);
				mGOPanel2.SetActiveRecursively (false);
				mGOPanel3.SetActiveRecursively (false);
				mGOPanel4.SetActiveRecursively (false);
				mGOPanel5.SetActiveRecursively (false);
				mGOPanel6.SetActiveRecursively (false);
				mGOPanel7.SetActiveRecursively (false);
				mGOPanel8.SetActiveRecursively (false);
			}
			else if (NewGuide2.shouldShow (NewGuide2.Keys.MainPage, NewGuide2.Field.MainPage2))
			{
				mGOPanel1.SetActiveRecursively (false);
				mGOPanel2.SetActiveRecursively (true);
				mGOPanel3.SetActiveRecursively (false);
				mGOPanel4.SetActiveRecursively (false);
				mGOPanel5.SetActiveRecursively (false);
				mGOPanel6.SetActiveRecursively (false);
				mGOPanel7.SetActiveRecursively (false);
				mGOPanel8.SetActiveRecursively (false);
			}
			else if (NewGuide2.shouldShow (NewGuide2.Keys.MainPage, NewGuide2.Field.MainPage3))
			{
				mGOPanel1.SetActiveRecursively (false);
				mGOPanel2.SetActiveRecursively (false);
				mGOPanel3.SetActiveRecursively (true);
				mGOPanel4.SetActiveRecursively (false);
				mGOPanel5.SetActiveRecursively (false);
				mGOPanel6.SetActiveRecursively (false);
				mGOPanel7.SetActiveRecursively (false);
				mGOPanel8.SetActiveRecursively (false);
			}
			else if (NewGuide2.shouldShow (NewGuide2.Keys.MainPage, NewGuide2.Field.MainPage4))
			{
				mGOPanel1.SetActiveRecursively (false);
				mGOPanel2.SetActiveRecursively (false);
				mGOPanel3.SetActiveRecursively (false);
				mGOPanel4.SetActiveRecursively (true);
				mGOPanel5.SetActiveRecursively (false);
				mGOPanel6.SetActiveRecursively (false);
				mGOPanel7.SetActiveRecursively (false);
				mGOPanel8.SetActiveRecursively (false);
			}
			else if (NewGuide2.shouldShow (NewGuide2.Keys.MainPage, NewGuide2.Field.MainPage5))
			{
				mGOPanel1.SetActiveRecursively (false);
				mGOPanel2.SetActiveRecursively (false);
				mGOPanel3.SetActiveRecursively (false);
				mGOPanel4.SetActiveRecursively (false);
				mGOPanel5.SetActiveRecursively (true);
				mGOPanel6.SetActiveRecursively (false);
				mGOPanel7.SetActiveRecursively (false);
				mGOPanel8.SetActiveRecursively (false);
			}
			else if (NewGuide2.shouldShow (NewGuide2.Keys.MainPage, NewGuide2.Field.MainPage6))
			{
				mGOPanel1.SetActiveRecursively (false);
				mGOPanel2.SetActiveRecursively (false);
				mGOPanel3.SetActiveRecursively (false);
				mGOPanel4.SetActiveRecursively (false);
				mGOPanel5.SetActiveRecursively (false);
				mGOPanel6.SetActiveRecursively (true);
				mGOPanel7.SetActiveRecursively (false);
				mGOPanel8.SetActiveRecursively (false);
			}
			else if (NewGuide2.shouldShow (NewGuide2.Keys.MainPage, NewGuide2.Field.MainPage7))
			{
				mGOPanel1.SetActiveRecursively (false);
				mGOPanel2.SetActiveRecursively (false);
				mGOPanel3.SetActiveRecursively (false);
				mGOPanel4.SetActiveRecursively (false);
				mGOPanel5.SetActiveRecursively (false);
				mGOPanel6.SetActiveRecursively (false);
				mGOPanel7.SetActiveRecursively (true);
				mGOPanel8.SetActiveRecursively (false);
			}
			else if (NewGuide2.shouldShow (NewGuide2.Keys.MainPage, NewGuide2.Field.MainPage8))
			{
				mGOPanel1.SetActiveRecursively (false);
				mGOPanel2.SetActiveRecursively (false);
				mGOPanel3.SetActiveRecursively (false);
				mGOPanel4.SetActiveRecursively (false);
				mGOPanel5.SetActiveRecursively (false);
				mGOPanel6.SetActiveRecursively (false);
				mGOPanel7.SetActiveRecursively (false);
				mGOPanel8.SetActiveRecursively (true);
			}
			
			mUpdate = false;
		}
	}
	
	/// <summary>
	/// Marks step 1 and re-evaluates on the next frame, which shows panel 2 if that step is still
	/// unseen.
	/// </summary>
	public void step1()
	{
		NewGuide2.hadShown (NewGuide2.Keys.MainPage, NewGuide2.Field.MainPage1);
		mUpdate = true;
	}
	
	/// <summary>
	/// Marks step 2 and closes the guide dialog without setting mUpdate; step 3 is picked up when
	/// the component is enabled again.
	/// </summary>
	public void mainGuideStep2()
	{
		NewGuide2.hadShown (NewGuide2.Keys.MainPage, NewGuide2.Field.MainPage2);
		ScenesManager2.dismissDialog ();
	}
	
	public void step3()
	{
		NewGuide2.hadShown (NewGuide2.Keys.MainPage, NewGuide2.Field.MainPage3);
		mUpdate = true;
	}
	
	public void mainGuideStep4()
	{
		NewGuide2.hadShown (NewGuide2.Keys.MainPage, NewGuide2.Field.MainPage4);
		ScenesManager2.dismissDialog ();
	}
	
	public void mainGuideStep5()
	{
		NewGuide2.hadShown (NewGuide2.Keys.MainPage, NewGuide2.Field.MainPage5);
		mUpdate = true;
	}
	
	/// <summary>
	/// Acts only while panel 6 is active, so a call arriving while another step is on screen
	/// neither marks step 6 nor closes the dialog.
	/// </summary>
	public void mainGuideStep6()
	{
		if (mGOPanel6.active)
		{
			NewGuide2.hadShown (NewGuide2.Keys.MainPage, NewGuide2.Field.MainPage6);
			ScenesManager2.dismissDialog ();
		}
	}
	
	public void mainGuideStep7()
	{
		NewGuide2.hadShown (NewGuide2.Keys.MainPage, NewGuide2.Field.MainPage7);
		mUpdate = true;
	}
	
	/// <summary>
	/// After this last step every MainPage step is marked, so a later Update shows no panel.
	/// </summary>
	public void mainGuideStep8()
	{
		NewGuide2.hadShown (NewGuide2.Keys.MainPage, NewGuide2.Field.MainPage8);
		ScenesManager2.dismissDialog ();
	}
	
	/// <summary>
	/// Each enable forces a fresh panel choice, so reopening the guide resumes at the first
	/// unmarked step.
	/// </summary>
	void OnEnable ()
	{
		mUpdate = true;
	}
}
