/*
 * Chooses one of five claw models from the user's VIP level. Start shows only that model, moves
 * the rope to the matching position, and gives the chosen claw to the level logic, the camera and
 * the motion controller. updateCatcherForce later uses the same level to add the catcher config's
 * force to the level's catch force.
 */
using UnityEngine;

public class ChangeCatcher : MonoBehaviour {
    public GameObject[] mGOCatcher = new GameObject[5]; 
    public Vector3[] mRopePos = new Vector3[5];

    public GameObject mGORepo;
    private int mLevel;

	// Use this for initialization
	void Start () {
        // Levels 0 to 4 are used directly as an array slot. Above 4, a level of exactly 10 gives
        // slot 2 and any other level, such as 100, gives slot 3.
        mLevel = UserManager.getUserVip(); if (mLevel > 4) mLevel = mLevel == 10 ? 2 : 3;   // the older UI's members (10, 100)
        changeCatcher(mLevel);
	}

	void Update () {
	}

    void LateUpdate()
    {
    }

    public void updateCatcherForce(LevelConfig lc, CatcherConfig cc)
    {
        ClawForceControl cfcs = Object.FindObjectOfType(typeof(ClawForceControl)) as ClawForceControl;
        if (cfcs != null)
        {
            // The two forces are summed. For example, if lc.catchForce is 200 and getForce returns
            // 50, each claw part is later pushed down with 250.
            cfcs.catchForce = lc.catchForce + cc.getForce(mLevel);
        }
    }

    /// <summary>
    /// index must be 0 to 4, because all three arrays are read with it and the loop assumes five
    /// entries.
    /// </summary>
    public void changeCatcher(int index)
    {
        for(int i = 0; i < 5; i ++)
        {
            mGOCatcher[i].SetActiveRecursively(i == index);
        }
        mGORepo.transform.localPosition = mRopePos[index];
        GameObject.Find("Manager").GetComponent<LevelCatcher>().setClaw(mGOCatcher[index]);
        GameObject.Find("Main Camera").GetComponent<CameraControl>().zoomTarget = mGOCatcher[index];
        GameObject.Find("Motion").GetComponent<MotionControl>().claw = mGOCatcher[index];
    }
}
