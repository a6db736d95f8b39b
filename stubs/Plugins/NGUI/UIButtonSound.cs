// Stand-in for NGUI's UIButtonSound: plays its clip on click
using UnityEngine;

public class UIButtonSound : MonoBehaviour
{
	public AudioClip audioClip;

	void OnClick()
	{
		if (enabled) NGUITools.PlaySound(audioClip);
	}
}
