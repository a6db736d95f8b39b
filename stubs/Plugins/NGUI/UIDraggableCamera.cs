// Stand-in for NGUI's UIDraggableCamera: a list camera moved against the drags it is handed
using UnityEngine;

public class UIDraggableCamera : MonoBehaviour
{
	public void Drag(Vector2 delta)
	{
		transform.localPosition -= new Vector3(delta.x, delta.y, 0f);
	}
}
