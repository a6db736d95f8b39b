/*
 * Once enable() is called, spins the object every LateUpdate about local axis (x, y, z),
 * ROTATION_PRE_FRAME per second.
 */
using UnityEngine;

public class AutoRotation : MonoBehaviour
{
	public bool mEnable;
	public float ROTATION_PRE_FRAME = 1;// 转速
	public int x = 0;
	public int y = 1;
	public int z = 0;
	
	public void enable()
	{
		mEnable = true;
	}
	
	public void LateUpdate()
	{
		if(mEnable)
			transform.RotateAroundLocal(new Vector3(x, y, z), ROTATION_PRE_FRAME * Time.deltaTime);
	}
}
