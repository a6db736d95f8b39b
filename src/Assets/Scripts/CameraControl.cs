/*
 * Drives the machine's main camera. Swipes inside gestureDetectRect turn it by quarter turns
 * around the world origin. ZoomIn, ZoomOut and Noop only set a state, and Update reads that state
 * each frame to ease the camera toward the clamp or back to mOriginPosition. mAngle counts the
 * quarter turns so the two direction methods can map between screen and machine directions. Awake
 * creates the detector, so gestureDetectRect must not be used before Awake has run.
 */
using UnityEngine;
using System;

/// <summary>
/// 机器的主摄像机
/// 在机器上方的区域左右滑动, 摄像机绕机器中心(原点)转90度;
/// 下爪时拉近到夹子, 夹子上升时拉回
/// </summary>
public class CameraControl : MonoBehaviour
{
	private enum State
	{
		NOOP,
		ZOOM_IN,
		ZOOM_OUT
	}

	//拉近的目标, 即当前的夹子
	public GameObject zoomTarget;

	//拉近时向目标移动的比例
	public float zoomRate = 0.3f;

	public float zoomSpeed = 2.0f;

	//俯视顺时针: 前, 右, 后, 左
	private static MotionControl.Direction[] DIRECTIONS = new MotionControl.Direction[] {
		MotionControl.Direction.FORWARD,
		MotionControl.Direction.RIGHT,
		MotionControl.Direction.BACK,
		MotionControl.Direction.LEFT
	};

	private State mState = State.NOOP;

	//视角, 每档90度
	private int mAngle = 0;

	//当前视角下没有拉近时的位置
	private Vector3 mOriginPosition;

	private GestureDetector mGestureDetector;

	public Rect gestureDetectRect
	{
		get
		{
			return mGestureDetector.validRect;
		}
		set
		{
			mGestureDetector.validRect = value;
		}
	}

	void Awake()
	{
		mOriginPosition = transform.position;
		mGestureDetector = new GestureDetector(null, null, null, OnSwipe, null);
	}

	void Update()
	{
		mGestureDetector.OnUpdate();

		switch (mState)
		{
			case State.ZOOM_IN:
				if (zoomTarget != null)
				{
					// The target sits zoomRate of the way from the unzoomed position to the clamp.
					// For example, origin (0,10,-10), clamp (0,0,0) and rate 0.3 give (0,7,-7).
					Vector3 target = mOriginPosition + (zoomTarget.transform.position - mOriginPosition) * zoomRate;
					// Each frame the camera covers a fraction of the remaining distance, so it
					// slows down as it nears the target.
					transform.position = Vector3.Lerp(transform.position, target, zoomSpeed * Time.deltaTime);
				}
				break;

			case State.ZOOM_OUT:
				transform.position = Vector3.Lerp(transform.position, mOriginPosition, zoomSpeed * Time.deltaTime);
				break;
		}
	}

	private void OnSwipe(int direction, Vector2 lastPosition, Vector2 position)
	{
		if ((direction & GestureDetector.LEFT) != 0)
		{
			Rotate(1);
		}
		else if ((direction & GestureDetector.RIGHT) != 0)
		{
			Rotate(-1);
		}
	}

	private void Rotate(int step)
	{
		// Adding 4 keeps the value non-negative: angle 0 with step -1 gives 3, not -1.
		mAngle = (mAngle + step + 4) % 4;

		Quaternion q = Quaternion.Euler(0, 90 * step, 0);
		// The stored origin turns as well, so a later zoom out returns to the new view and not the
		// old one.
		mOriginPosition = q * mOriginPosition;
		transform.position = q * transform.position;
		transform.rotation = q * transform.rotation;

		GameObject.Find("Manager").SendMessage("OnCameraChanged", SendMessageOptions.DontRequireReceiver);
	}

	public void ZoomIn()
	{
		mState = State.ZOOM_IN;
	}

	public void ZoomOut()
	{
		mState = State.ZOOM_OUT;
	}

	public void Noop()
	{
		mState = State.NOOP;
	}

	/// <summary>
	/// 屏幕上的方向 -> 机器中的方向
	/// </summary>
	public MotionControl.Direction GetAbsoluteDirection(MotionControl.Direction d)
	{
		// With mAngle 1, FORWARD (index 0) maps to RIGHT (index 1).
		return DIRECTIONS[(Array.IndexOf(DIRECTIONS, d) + mAngle) % 4];
	}

	/// <summary>
	/// 机器中的方向 -> 屏幕上的方向
	/// </summary>
	public MotionControl.Direction GetRelativeDirection(MotionControl.Direction d)
	{
		// This reverses GetAbsoluteDirection: with mAngle 1, RIGHT maps back to FORWARD.
		return DIRECTIONS[(Array.IndexOf(DIRECTIONS, d) - mAngle + 4) % 4];
	}
}
