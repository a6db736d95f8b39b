/*
 * Reads only the first touch each frame and turns its phases into callbacks, any of which may be
 * null. A gesture is tracked only if it began inside validRect. While it is tracked, Moved fires
 * the move callback, Stationary fires hold, and Ended or Canceled fire swipe and then up. Call
 * OnUpdate once per frame.
 */
using UnityEngine;

/// <summary>
/// 手势识别: 按下, 移动, 按住不动, 滑动, 抬起
/// 只处理在有效区域内按下的手势 (屏幕坐标, 原点在左下角)
/// </summary>
public class GestureDetector
{
	//calcDirection4 返回的方向位
	public const int LEFT = 1;
	public const int RIGHT = 2;
	public const int UP = 4;
	public const int DOWN = 8;

	//滑动的最小距离(像素)
	private const float SWIPE_MIN_DISTANCE = 50.0f;

	public delegate void OnDown(Vector2 position, bool inValidRect);
	public delegate void OnMove(Vector2 lastPosition, Vector2 position);
	public delegate void OnHold(Vector2 lastPosition, Vector2 position);
	public delegate void OnSwipe(int direction, Vector2 lastPosition, Vector2 position);
	public delegate void OnUp(Vector2 lastPosition, Vector2 position);

	private OnDown mOnDown;
	private OnMove mOnMove;
	private OnHold mOnHold;
	private OnSwipe mOnSwipe;
	private OnUp mOnUp;

	private Rect mValidRect;
	private bool mTracking = false;
	private Vector2 mStartPosition;
	private Vector2 mLastPosition;

	public GestureDetector(OnDown onDown, OnMove onMove, OnHold onHold, OnSwipe onSwipe, OnUp onUp)
	{
		mOnDown = onDown;
		mOnMove = onMove;
		mOnHold = onHold;
		mOnSwipe = onSwipe;
		mOnUp = onUp;
	}

	public Rect validRect
	{
		get { return mValidRect; }
		set { mValidRect = value; }
	}

	/// <summary>
	/// 每帧调用
	/// </summary>
	public void OnUpdate()
	{
		if (Input.touchCount <= 0)
		{
			return;
		}

		Touch touch = Input.GetTouch(0);
		Vector2 position = touch.position;
		switch (touch.phase)
		{
			case TouchPhase.Began:
				mStartPosition = position;
				mLastPosition = position;
				// The down callback fires even outside the rect, with the flag false, so the
				// caller can still react to that touch.
				mTracking = mValidRect.Contains(position);
				if (mOnDown != null)
				{
					mOnDown(position, mTracking);
				}
				break;

			case TouchPhase.Moved:
				if (mTracking && mOnMove != null)
				{
					mOnMove(mLastPosition, position);
				}
				// The last position is updated even when the touch is not tracked.
				mLastPosition = position;
				break;

			case TouchPhase.Stationary:
				if (mTracking && mOnHold != null)
				{
					// Stationary does not update mLastPosition, so the hold callback gets the
					// position from the last move.
					mOnHold(mLastPosition, position);
				}
				break;

			case TouchPhase.Ended:
			case TouchPhase.Canceled:
				if (mTracking)
				{
					// The swipe is measured from where the touch began, not from the last move. A
					// slow drag therefore still counts once it totals 50 pixels.
					int direction = calcDirection4(mStartPosition, position, SWIPE_MIN_DISTANCE, SWIPE_MIN_DISTANCE);
					if (direction != 0 && mOnSwipe != null)
					{
						mOnSwipe(direction, mLastPosition, position);
					}
					if (mOnUp != null)
					{
						mOnUp(mLastPosition, position);
					}
				}
				// Clearing the flag means moves from a touch that has ended fire nothing until the
				// next Began.
				mTracking = false;
				break;
		}
	}

	/// <summary>
	/// 计算从from到to的主方向(上下左右之一), 距离不够时返回0
	/// </summary>
	public static int calcDirection4(Vector2 from, Vector2 to, float minX, float minY)
	{
		float dx = to.x - from.x;
		float dy = to.y - from.y;
		// Ties go to the horizontal axis. dx -60 and dy 30 give LEFT. dx 30 and dy -40 take the
		// vertical branch, and 40 is under 50, so the result is 0. At most one bit is returned.
		if (Mathf.Abs(dx) >= Mathf.Abs(dy))
		{
			if (dx <= -minX)
			{
				return LEFT;
			}
			if (dx >= minX)
			{
				return RIGHT;
			}
		}
		else
		{
			if (dy >= minY)
			{
				return UP;
			}
			if (dy <= -minY)
			{
				return DOWN;
			}
		}
		return 0;
	}
}
