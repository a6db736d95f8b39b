// Stand-in for NGUI's UICamera: the camera that turns touches into widget events; here only which object the pointer is over
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static GameObject hoveredObject;

	public static bool IsHighlighted(GameObject go)
	{
		return hoveredObject != null && hoveredObject == go;
	}
}
