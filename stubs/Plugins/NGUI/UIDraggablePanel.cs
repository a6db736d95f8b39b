// Stand-in for NGUI's UIDraggablePanel: a list moved by the drags on its contents, each axis weighted by `scale`
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	public Vector3 scale = Vector3.one;

	public void Drag(Vector2 delta)
	{
		transform.localPosition += Vector3.Scale(new Vector3(delta.x, delta.y, 0f), scale);
	}
}
