/*
 * Moves the claw inside a box taken from the bound object and runs one catch cycle as a per-frame
 * state machine. In USER_CONTROL the manager's MoveCatcher and the gesture callbacks steer it;
 * BeginCatchDown starts descent and BeginClawCatch closes the claw. It then rises, slides over the
 * box and opens the claw before returning to USER_CONTROL and calling OnCatchFinished. Every move
 * goes through mPosition, which is copied to the local position, and the casket follows in x and z
 * each frame.
 */
using UnityEngine;
using System;

public class MotionControl : MonoBehaviour {
	private bool mHasGuide;	
	public GameObject box;
	
	public GameObject claw;
	
	public GameObject casket;

	public GameObject bound;
	
	public GameObject manager;
	
	/// <summary>
	/// Resolved in Start as a LevelCatcher or else a PKCatcher on manager; the gesture callbacks
	/// use its canMoveCatcher flag and MoveCatcher.
	/// </summary>
	private Catcher mManager;
	
	public enum State {
		USER_CONTROL,
		
		CATCH_DOWN,
		
		CATCH_CATCH,
		
		CATCH_UP,
		
		RELEASE_MOVE,
		
		RELEASE_RELEASE
	}

    [HideInInspector]
	public float speed = 1.3f;
	
	public float updownSpeed = 3.0f;
	
	public enum Direction {
		FORWARD = 0,
		BACK = 1,
		LEFT = 2,
		RIGHT = 3,
	}	
	
	/// <summary>
	/// -1 when idle, otherwise 0 to 3 matching the Direction values; each Move* method sets it even
	/// when blocked at the bound, and StopMove clears it.
	/// </summary>
	private int mDirection = -1;	
	public int direction {
		get {
			return mDirection;
		}
	}
	
	public bool isCatching {
		get {
			return mState != State.USER_CONTROL;
		} 
	}
	
	private AudioClip moveSound;

	private State mState;
	
	public State getState(){
		return mState;	
	}
	
	private CameraControl mCameraControl;
	
	private Vector3 mMinBound;
	
	private Vector3 mMaxBound;
	
	private Rect mReleaseRect;
	
	/// <summary>
	/// Claw position in local space; every Move* method edits it and writes it back, so it must
	/// start as the local position read in Start.
	/// </summary>
	private Vector3 mPosition;
	
	private long mClawCatchStartTime;
	
	private long mReleaseStartTime;
	
	private long mLastPlayMoveSound;

	void Start () {
		mPosition = transform.localPosition;
		
		// Treats the bound object's localScale as the full size of the box around its world
		// position.
		mMinBound = bound.transform.position - bound.transform.localScale / 2f;
		mMaxBound = bound.transform.position + bound.transform.localScale / 2f;
		
		Vector3 boxPosition = this.box.transform.position;
		float side = 0.226f;
		// The release target is a 0.226-side square in the x-z plane centred on the box, with the
		// rect's y standing for z.
		mReleaseRect = new Rect(boxPosition.x - side / 2.0f, boxPosition.z - side / 2.0f, side, side);
		
		mCameraControl = FindObjectOfType(typeof(CameraControl)) as CameraControl;
		
		mManager = manager.GetComponent<LevelCatcher>();
		if(mManager == null)
			mManager = manager.GetComponent<PKCatcher>();

        // Only the first, second, third and fifth callbacks act, each ignored while canMoveCatcher
        // is false; the first records where a touch began inside the valid rect, the second and
        // third steer from the rect's centre, and the fifth stops the move.
        mGestureDetector = new GestureDetector((startPosition, inValidRect) =>
        {
            if (!mManager.canMoveCatcher)
            {
                return;
            }

            if (inValidRect)
            {
                mStartPosition = startPosition;
            }
        }, 
        (lastPosition, position) =>
        {
            if (!mManager.canMoveCatcher)
            {
                return;
            }

            Vector2 startPosition = mGestureDetector.validRect.center;
            MoveFromGesture(mManager, startPosition, position, mGestureDetector.validRect.width / 6);
        },
        (lastPosition, position) =>
        {
            if (!mManager.canMoveCatcher)
            {
                return;
            }

            Vector2 startPosition = mGestureDetector.validRect.center;
            MoveFromGesture(mManager, startPosition, position, mGestureDetector.validRect.width / 6);
        },
        (direction, lastPosition, position) =>
        {
        },
        (lastPosition, position) =>
        {
            if (!mManager.canMoveCatcher)
            {
                return;
            }

            StopMove();
        });

        moveSound = AudioMgr.getSoundEffectAudioClip("catch_move");
	}

    /// <summary>
    /// Example: a valid rect 120 wide gives minDis 20, so a touch 15 units from the centre is
    /// ignored. calcDirection4 returns bit flags checked in order left (1), right (2), forward (4),
    /// back (8), and the first set bit wins.
    /// </summary>
    private void MoveFromGesture(Catcher mgr, Vector2 startPosition, Vector2 position, float minDis)
    {
        if (Vector2.Distance(startPosition, position) < minDis)
        {
            return;
        }

        int direction = GestureDetector.calcDirection4(startPosition, position, 10, 10);

        if ((direction & 1) != 0)
        {
            mgr.MoveCatcher(Direction.LEFT);
        }
        else if ((direction & 2) != 0)
        {
            mgr.MoveCatcher(Direction.RIGHT);
        }
        else if ((direction & 4) != 0)
        {
            mgr.MoveCatcher(Direction.FORWARD);
        }
        else if ((direction & 8) != 0)
        {
            mgr.MoveCatcher(Direction.BACK);
        }
    }

    /// <summary>
    /// 手势识别相关
    /// </summary>
    private Vector2 mStartPosition;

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

	void Update () {
	    switch (mState)
	    {
	        case State.USER_CONTROL:
	            break;

            case State.CATCH_DOWN:
	            // Descent ends at the lower bound, 3000 ms after BeginCatchDown, or once
	            // StopMoveDown has cleared mCanMoveDown, which StopCatcher does while touching an
	            // object tagged toy.
	            if (!MoveDown() || TimeUtil.currentTimeMillis() - startMoveDownTime > 3000 || !mCanMoveDown)
	            {
	                BeginClawCatch();
	            }
	            break;

            case State.CATCH_CATCH:
	            // The claw closes for 1000 ms before rising, and the camera zooms out as the
	            // ascent begins.
	            if (TimeUtil.currentTimeMillis() - mClawCatchStartTime > 1000)
	            {
	                mState = State.CATCH_UP;
                    mManager.PlaySoundEffectCatchUp();
                    mCameraControl.ZoomOut();

	            }
	            else
	            {
	                mCameraControl.Noop();
	            }
	            break;

            case State.CATCH_UP:
	            if (!MoveUp())
	            {
					mState = State.RELEASE_MOVE;
	            }
	            break;
	        
            case State.RELEASE_MOVE:
                // MoveToRelease returns false once the claw is over the release square, which
                // starts the release timer.
                if (!MoveToRelease())
                {
                    mState = State.RELEASE_RELEASE;
                    mReleaseStartTime = TimeUtil.currentTimeMillis();
                }
                break;

            case State.RELEASE_RELEASE:
                // From 0 to 1800 ms nothing happens, from 1800 to 4000 ms the claw is told to open
                // every frame, and after 4000 ms control returns to the player.
                if (TimeUtil.currentTimeMillis() - mReleaseStartTime > 1800)
                {
                    if (TimeUtil.currentTimeMillis() - mReleaseStartTime > 4000)
                    {
                        mState = State.USER_CONTROL;
                        // Both components are checked, and each one present is notified.
                        var lc = manager.GetComponent<LevelCatcher>();
                        if (lc != null)
                        {
                            lc.OnCatchFinished();
                        }
                        var pkc = manager.GetComponent<PKCatcher>();
                        if (pkc != null)
                        {
                            pkc.OnCatchFinished();
                        }
                    }
                    else
                    {
						ClawForceControl controller = claw.GetComponent<ClawForceControl>();
	                	controller.Catch(false);
					}
                }
                break;
	    }
		// The casket gets this object's world x and z in its local position, keeping its own local
		// y.
		casket.transform.localPosition = new Vector3(transform.position.x, casket.transform.localPosition.y, transform.position.z);

        // Gesture processing runs every frame in every state; the callbacks themselves check
        // canMoveCatcher.
        mGestureDetector.OnUpdate();
	}

	public void BeginClawCatch()
	{
		// Calls in any other state are ignored, so repeated triggers during descent close the claw
		// only once.
		if (mState == State.CATCH_DOWN)
		{
			mState = State.CATCH_CATCH;
	        mClawCatchStartTime = TimeUtil.currentTimeMillis();
			
	        ClawForceControl controller = claw.GetComponent<ClawForceControl>();
        	controller.Catch(true);   	
		}         
	}
	
	public void BeginCatchDown()
	{
		mState = State.CATCH_DOWN;
        // Resetting both the timer and mCanMoveDown here lets a new descent run; StopMoveDown
        // clears the flag and only this method sets it back.
        startMoveDownTime = TimeUtil.currentTimeMillis();
        mCanMoveDown = true;
	}

	
	//--------------------------------------------
	
	private void PlayMoveSound()
	{
		long curTime = TimeUtil.currentTimeMillis();
		// At 60 frames per second, moves 7 frames apart (117 ms) are skipped and 8 apart (133 ms)
		// play, so the sound repeats at most every eighth frame.
		if (moveSound == null || (curTime - mLastPlayMoveSound < 130)) {
			return;
		}
		mLastPlayMoveSound  = curTime;
		AudioMgr.PlaySoundEffect(moveSound,0.3f, 1.0f);
	}
	
	private void MoveTo(Vector3 position)
	{
		transform.localPosition = position;
	}

	private void MoveDownWithForce(float f)
	{
		Rigidbody controller1 = gameObject.GetComponent<Rigidbody>();
		// Leaves the rigidbody free to move only along y, where a positive f pushes up; a
		// Rigidbody must be on this object.
		controller1.constraints = RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
	    ConstantForce constatnForce = gameObject.GetComponent<ConstantForce>();
        if (constatnForce != null)
        {
            constatnForce.force = Vector3.up * f;
        }
	}
    public bool Move(Direction d)
    {
        switch (d)
        {
            case Direction.LEFT:
                return MoveLeft();
            case Direction.RIGHT:
                return MoveRight();
            case Direction.FORWARD:
                return MoveForward();
            case Direction.BACK:
                return MoveBack();
            default:
                return false;
        }
    }

    public bool StopMove()
	{
		mDirection = -1;
		return true;
	}

    /// <summary>
    /// Checks the casket's world position with strict comparisons, so it returns false exactly at a
    /// bound.
    /// </summary>
    public bool CanMoveTo(Direction d)
    {
        Vector3 position = casket.transform.position;

        switch (d)
        {
            case Direction.LEFT:
                return position.x > mMinBound.x;
            case Direction.RIGHT:
                return position.x < mMaxBound.x;
            case Direction.FORWARD:
                return position.z < mMaxBound.z;
            case Direction.BACK:
                return position.z > mMinBound.z;

            default:
                return false;
        }
    }

    private bool MoveRight()
    {
		mDirection = 3;
        // Example: speed 1.3 and deltaTime 0.02 give a step of 0.026; a claw 0.01 below the bound
        // is clamped onto it and returns true, and the next call returns false.
        if (mPosition.x < mMaxBound.x)
        {
            mPosition += new Vector3(speed * Time.deltaTime, 0, 0);
            if (mPosition.x > mMaxBound.x)
            {
                mPosition.x = mMaxBound.x;
            }
            MoveTo(mPosition);
            PlayMoveSound();
            return true;
        }

        return false;
    }

    private bool MoveLeft()
    {
		mDirection = 2;
        if (mPosition.x > mMinBound.x)
        {
            mPosition += new Vector3(-speed * Time.deltaTime, 0, 0);
            if (mPosition.x < mMinBound.x)
            {
                mPosition.x = mMinBound.x;
            }
            MoveTo(mPosition);
            PlayMoveSound();
            return true;
        }

        return false;
    }

    private bool MoveForward()
    {
		mDirection = 0;
        if (mPosition.z < mMaxBound.z)
        {
            mPosition += new Vector3(0, 0, speed * Time.deltaTime);
            if (mPosition.z > mMaxBound.z)
            {
                mPosition.z = mMaxBound.z;
            }
            MoveTo(mPosition);
            PlayMoveSound();
            return true;
        }

        return false;
    }

    private bool MoveBack()
    {
		mDirection = 1;
        if (mPosition.z > mMinBound.z)
        {
            mPosition += new Vector3(0, 0, -speed * Time.deltaTime);
            if (mPosition.z < mMinBound.z)
            {
                mPosition.z = mMinBound.z;
            }
            MoveTo(mPosition);
            PlayMoveSound();
            return true;
        }

        return false;
    }

    private bool MoveUp()
    {
        if (mPosition.y < mMaxBound.y)
        {
			// Rises at 0.7 of updownSpeed: 3.0 gives 2.1 units per second, against 3.0 for
			// descent.
			mPosition += new Vector3(0, updownSpeed * Time.deltaTime*0.7f, 0);
            if (mPosition.y > mMaxBound.y)
            {
                mPosition.y = mMaxBound.y;
            }
            MoveTo(mPosition);
            return true;
        }
        return false;
    }

    private bool MoveDown()
    {
        if (mPosition.y > mMinBound.y)
        {
			mPosition += new Vector3(0, -updownSpeed * Time.deltaTime, 0);
            if (mPosition.y < mMinBound.y)
            {
                mPosition.y = mMinBound.y;
            }
            MoveTo(mPosition);
            return true;
        }

        return false;
    }

    private long startMoveDownTime;
    private bool mCanMoveDown = true;

    /// <summary>
    /// Always returns true; the flag is read by the CATCH_DOWN case of Update.
    /// </summary>
    public bool StopMoveDown()
    {
        if (mCanMoveDown)
        {
            mCanMoveDown = false;
        }
        return true;
    }

    private bool MoveToRelease()
    {
        // Steps horizontally toward the square's centre at 0.7 of updownSpeed with no clamp; at
        // 2.1 units per second and deltaTime 0.02 the step is 0.042, well under the 0.226 side.
        if (!mReleaseRect.Contains(new Vector2(transform.position.x, transform.position.z)))
        {
            Vector3 middle = new Vector3(mReleaseRect.center.x, 0, mReleaseRect.center.y);
            Vector3 direction = middle - transform.position;
            direction.y = 0;
            direction.Normalize();
			Vector3 move = direction * updownSpeed*0.7f * Time.deltaTime; 
            mPosition += new Vector3(move.x, 0, move.z);
            MoveTo(mPosition);

            return true;    
        }
        return false;
    }

    /// <summary>
    /// Enters descent and zooms the camera in without touching the descent timer or mCanMoveDown.
    /// </summary>
    private bool ZoomIn()
    {
        mState = State.CATCH_DOWN;
        mCameraControl.ZoomIn();
        return true;
    }

    private delegate bool KeyProcessor();
}
