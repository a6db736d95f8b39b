// Stand-in for NGUI's UIWidget: the base of labels, sprites and textures (colour, pivot, material)
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color = Color.white;
	public Pivot pivot = Pivot.Center;

	public virtual Material material { get; set; }
	public Texture mainTexture { get { return material != null ? material.mainTexture : null; } }

	// The widget's rectangle in its own space (NGUI sizes widgets by their transform's scale: one unit square).
	internal Vector2 min
	{
		get
		{
			int p = (int)pivot;
			return new Vector2(-(p % 3) * 0.5f, (p / 3) * 0.5f - 1f);
		}
	}

	public virtual void MakePixelPerfect()
	{
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), Mathf.Round(pos.z));
		Vector3 scale = transform.localScale;
		transform.localScale = new Vector3(Mathf.Round(scale.x), Mathf.Round(scale.y), 1f);
	}
}
