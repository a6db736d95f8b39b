// Stand-in for NGUI's UITable: lays its active children out by their widgets' size, `columns` to a row;
// `width` (a member this game's NGUI had) is the laid-out width
using UnityEngine;

public class UITable : MonoBehaviour
{
	public int columns = 0;
	public Vector2 padding = Vector2.zero;
	public bool repositionNow = false;
	public float width;

	bool mStarted = false;

	void Start()
	{
		mStarted = true;
		Reposition();
	}

	void LateUpdate()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition()
	{
		if (!mStarted)
		{
			repositionNow = true;
			return;
		}
		float x = 0f, y = 0f, rowHeight = 0f;
		int column = 0;
		width = 0f;
		for (int i = 0; i < transform.GetChildCount(); ++i)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.active) continue;
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(t, t);
			Vector3 min = Vector3.Scale(b.min, t.localScale), size = Vector3.Scale(b.size, t.localScale);
			t.localPosition = new Vector3(x + padding.x - min.x, -(y + padding.y) - (min.y + size.y), t.localPosition.z);
			x += size.x + padding.x * 2f;
			rowHeight = Mathf.Max(rowHeight, size.y + padding.y * 2f);
			width = Mathf.Max(width, x);
			if (++column >= columns && columns > 0)
			{
				column = 0;
				x = 0f;
				y += rowHeight;
				rowHeight = 0f;
			}
		}
	}
}
