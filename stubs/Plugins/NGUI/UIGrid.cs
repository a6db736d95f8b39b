// Stand-in for NGUI's UIGrid: lays its active children out in cells, maxPerLine to a row
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow = false;

	bool mStarted = false;

	void Start()
	{
		mStarted = true;
		Reposition();
	}

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	/// <summary>
	/// Always horizontal rows; NGUI's UIGrid also offers vertical arrangement and name sorting.
	/// </summary>
	public void Reposition()
	{
		if (!mStarted)
		{
			repositionNow = true;
			return;
		}
		int x = 0, y = 0;
		for (int i = 0; i < transform.GetChildCount(); ++i)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.active) continue;
			t.localPosition = new Vector3(cellWidth * x, -cellHeight * y, t.localPosition.z);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}
