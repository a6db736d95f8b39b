// Stand-in for NGUI's NGUITools: Broadcast, FindCameraForLayer, AddWidgetCollider, PlaySound, FindInParents
using UnityEngine;

public static class NGUITools
{
	// sends the message to every active object of the scene
	public static void Broadcast(string funcName)
	{
		foreach (Object o in Object.FindObjectsOfType(typeof(GameObject)))
			((GameObject)o).SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
	}

	// the first active camera that draws the layer
	public static Camera FindCameraForLayer(int layer)
	{
		int layerMask = 1 << layer;
		foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
			if ((((Camera)o).cullingMask & layerMask) != 0) return (Camera)o;
		return null;
	}

	// a box collider around the object's widgets, so that it receives clicks
	public static BoxCollider AddWidgetCollider(GameObject go)
	{
		if (go == null) return null;
		BoxCollider box = go.GetComponent<BoxCollider>();
		if (box == null) box = go.AddComponent<BoxCollider>();
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(go.transform, go.transform);
		box.isTrigger = true;
		box.center = b.center;
		box.size = new Vector3(b.size.x, b.size.y, 0f);
		return box;
	}

	// one shot of the clip from the scene's audio listener (the main camera's if there is none)
	public static AudioSource PlaySound(AudioClip clip)
	{
		if (clip == null) return null;
		AudioListener listener = Object.FindObjectOfType(typeof(AudioListener)) as AudioListener;
		GameObject go = listener != null ? listener.gameObject : Camera.main != null ? Camera.main.gameObject : null;
		if (go == null) return null;
		AudioSource source = go.GetComponent<AudioSource>();
		if (source == null) source = go.AddComponent<AudioSource>();
		source.PlayOneShot(clip, 1f);
		return source;
	}

	// (GetComponents: a look-up that adds nothing to placeholder objects)
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T[] found = t.gameObject.GetComponents<T>();
			if (found.Length > 0) return found[0];
		}
		return null;
	}
}
