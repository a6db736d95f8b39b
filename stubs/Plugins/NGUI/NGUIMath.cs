// Stand-in for NGUI's NGUIMath: the bounds of a hierarchy's widgets, in the space of one of its transforms
using UnityEngine;

public static class NGUIMath
{
	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
	{
		bool any = false;
		Bounds b = new Bounds(Vector3.zero, Vector3.zero);
		foreach (UIWidget w in content.gameObject.GetComponentsInChildren<UIWidget>())
		{
			Vector2 min = w.min;
			for (int corner = 0; corner < 4; ++corner)
			{
				Vector3 p = new Vector3(min.x + (corner & 1), min.y + (corner >> 1), 0f);
				for (Transform t = w.transform; t != relativeTo && t != null; t = t.parent)
					p = t.localRotation * Vector3.Scale(p, t.localScale) + t.localPosition;
				if (any) b.Encapsulate(p);
				else b = new Bounds(p, Vector3.zero);
				any = true;
			}
		}
		return b;
	}
}
