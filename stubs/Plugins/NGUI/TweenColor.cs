// Stand-in for NGUI's TweenColor: tweens the colour of the object's widget, else of its renderer's material
using UnityEngine;

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	/// <summary>
	/// A Light's colour is neither read nor set here, unlike NGUI's TweenColor, which also tweens a
	/// Light.
	/// </summary>
	public Color color
	{
		get
		{
			UIWidget[] widgets = GetComponentsInChildren<UIWidget>();
			if (widgets.Length > 0) return widgets[0].color;
			Renderer[] renderers = GetComponents<Renderer>();
			return renderers.Length > 0 ? renderers[0].material.color : Color.black;
		}
		set
		{
			UIWidget[] widgets = GetComponentsInChildren<UIWidget>();
			Renderer[] renderers = GetComponents<Renderer>();
			if (widgets.Length > 0) widgets[0].color = value;
			else if (renderers.Length > 0) renderers[0].material.color = value;
		}
	}

	protected override void OnUpdate(float factor)
	{
		color = Color.Lerp(from, to, factor);
	}

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = UITweener.Begin<TweenColor>(go, duration);
		comp.from = comp.color;
		comp.to = color;
		return comp;
	}
}
