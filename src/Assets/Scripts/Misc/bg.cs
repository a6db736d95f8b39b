/*
 * Scales the background to 640x960 times a height-dependent factor.
 */
using UnityEngine;

public class bg : MonoBehaviour {
	void Start () {
		float k = 3.0f;
		if (Screen.height != 960.0f)
		{
			k = 1.4241219f;
		}
		transform.localScale = new Vector3(k * 640, k * 960, 1);
	}
}
