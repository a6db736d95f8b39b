// Stand-in for NGUI's UIDragPanelContents: hands the drags on an item to the UIDraggablePanel above it
using UnityEngine;

public class UIDragPanelContents : MonoBehaviour
{
	void OnDrag(Vector2 delta)
	{
		UIDraggablePanel panel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
		if (enabled && panel != null) panel.Drag(delta);
	}
}
