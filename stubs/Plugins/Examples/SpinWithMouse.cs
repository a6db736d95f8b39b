// Stand-in for NGUI's example script SpinWithMouse: a horizontal drag spins the target (or the object itself) about its up axis
using UnityEngine;

public class SpinWithMouse : MonoBehaviour
{
	public Transform target;

	void OnDrag(Vector2 delta)
	{
		Transform t = target != null ? target : transform;
		t.localRotation = Quaternion.Euler(0f, -0.5f * delta.x, 0f) * t.localRotation;
	}
}
