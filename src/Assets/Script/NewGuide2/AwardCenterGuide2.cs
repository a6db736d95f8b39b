/*
 * Shows the award-center guide's two panels one at a time. Whenever mUpdate is set, it picks the
 * first step NewGuide2 still reports unseen; step1 and step2 mark their step seen and set mUpdate
 * so the next frame re-evaluates.
 */
using UnityEngine;

public class AwardCenterGuide2 : MonoBehaviour
{
	
	public GameObject mGOPanel1;
	public GameObject mGOPanel2;
	
	
	private bool mUpdate = true;
	
	void Update()
	{
		if (mUpdate)
		{
			// Both panels are hidden first, so when neither step is pending nothing stays visible.
			mGOPanel1.SetActiveRecursively (false);
			mGOPanel2.SetActiveRecursively (false);
			
			if (NewGuide2.shouldShow (NewGuide2.Keys.AwardCenter, NewGuide2.Field.AwardCenter1))
			{
				mGOPanel1.SetActiveRecursively (true);
				mGOPanel2.SetActiveRecursively (false);
			}
			else if (NewGuide2.shouldShow (NewGuide2.Keys.AwardCenter, NewGuide2.Field.AwardCenter2))
			{
				mGOPanel1.SetActiveRecursively (false);
				mGOPanel2.SetActiveRecursively (true);
			}
			
			mUpdate = false;
		}
	}
	
	public void step1()
	{
		NewGuide2.hadShown (NewGuide2.Keys.AwardCenter, NewGuide2.Field.AwardCenter1);
		mUpdate = true;
	}
	
	public void step2()
	{
		NewGuide2.hadShown (NewGuide2.Keys.AwardCenter, NewGuide2.Field.AwardCenter2);
		ScenesManager2.dismissDialog ();
		mUpdate = true;
	}
}
