/*
 * Switches between an on object and an off object and tells a receiver which way it went. toggle
 * flips the state and sends onFunctionName or offFunctionName to mGOMsgReceiver, with this
 * GameObject as the argument, and DontRequireReceiver keeps a missing method from raising an
 * error. Update shows the matching object.
 */
using UnityEngine;

public class Toogle : MonoBehaviour
{
	public bool mToogle;

	private bool mUpdate;

	public GameObject mGOToogleOff;

	public GameObject mGOToogleOn;

	public GameObject mGOMsgReceiver;

	public string onFunctionName;

	public string offFunctionName;

	public bool IsToogle
	{
		get
		{
			return mToogle;
		}
		set
		{
			mToogle = value;
			mUpdate = true;
		}
	}

	public bool NeedUpdate
	{
		get
		{
			return mUpdate;
		}
		set
		{
			mUpdate = value;
		}
	}

	private void Start()
	{
		mUpdate = true;
	}

	private void Update()
	{
		// The flag stays set until both objects are assigned, so the visuals catch up once they
		// are.
		if (mUpdate && mGOToogleOff != null && mGOToogleOn != null)
		{
			mUpdate = false;
			mGOToogleOff.SetActiveRecursively(!mToogle);
			mGOToogleOn.SetActiveRecursively(mToogle);
		}
	}

	public void toggle()
	{
		mToogle = !mToogle;
		mUpdate = true;
		if (mGOMsgReceiver != null)
		{
			if (mToogle)
			{
				mGOMsgReceiver.SendMessage(onFunctionName, base.gameObject, SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				mGOMsgReceiver.SendMessage(offFunctionName, base.gameObject, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
