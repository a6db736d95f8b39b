using UnityEngine;

public class StopCatcher : MonoBehaviour {
    
    public MotionControl mControl;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnCollisionStay(Collision collision)
    {
        GameObject other = collision.gameObject;

        if (other != null && "toy".Equals(other.tag.Trim().ToLower()))
        {
            mControl.StopMoveDown();
        }
    }
}
