/*
 * Every mFrameRate frames, while the object is active, swaps its local position between mPosition1
 * and mPosition2.
 */
using UnityEngine;

public class UpAndDown : MonoBehaviour {
	
	/// <summary>
	/// 位置1
	/// </summary>
	public Vector3 mPosition1;
	
	/// <summary>
	/// 位置2
	/// </summary>
	public Vector3 mPosition2;
	
	public int mFrameRate=15;
	
	private int mIndex=0;
	
	public Transform mTrans;
	
	void Start(){	
		mTrans=transform;
	}

	void Update () {
		if(Time.frameCount%mFrameRate==0){
			if(gameObject.active){
				mTrans.localPosition=mIndex==0?mPosition1:mPosition2;
				// mIndex alternates between 0 and 1.
				mIndex=++mIndex%2;
			}
		}
	}
}
