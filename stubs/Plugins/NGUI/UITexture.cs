// Stand-in for NGUI's UITexture: a widget drawing its material's texture
using UnityEngine;

public class UITexture : UIWidget
{
	// pixel perfect: the widget takes the texture's size
	public override void MakePixelPerfect()
	{
		Texture tex = mainTexture;
		if (tex != null) transform.localScale = new Vector3(tex.width, tex.height, 1f);
		base.MakePixelPerfect();
	}
}
