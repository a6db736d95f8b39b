// Stand-in for NGUI's example script UIViewport: fits its camera's viewport to the screen rectangle between two corner
// objects seen by sourceCamera, its orthographic size to fullSize of that height
using UnityEngine;

public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	void LateUpdate()
	{
		Camera cam = GetComponent<Camera>();
		if (cam == null || sourceCamera == null || topLeft == null || bottomRight == null) return;
		Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
		Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);
		Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height, (br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);
		cam.rect = rect;
		cam.orthographicSize = fullSize * rect.height;
	}
}
