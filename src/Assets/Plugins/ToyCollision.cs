/*
 * Changes this toy's physics while an object tagged "claws" touches it, comparing the tag after
 * trimming and lowercasing. The heavy handling applies only when the toy's star level exceeds the
 * user's VIP level. On entry the toy's height is recorded. While contact lasts, the rigidbody mass
 * is raised with height. On exit the mass returns to 10, and showHeavy is set if the toy rose far
 * enough while the claw was lifting or moving. setToy must run before any collision because it
 * caches the transform and the level.
 */
using UnityEngine;

/// <summary>
/// 娃娃碰撞
/// </summary>
public class ToyCollision : MonoBehaviour
{
    private Toy mToy; // 绑定的娃娃,不为空

    private int mToyLevel;

    private Transform mTrans;

    private LevelConfig mCfg;

    private bool showHeavy = false;

    private float startPosition = 0;

    private bool startCollision = false;

    private MotionControl mMotionControl;

    private Catcher mCatcher;


    public void setMotionControl(MotionControl m)
    {
        this.mMotionControl = m;
    }

    public void setCatcher(Catcher c)
    {
        this.mCatcher = c;
    }

	public void setToy (Toy toy)
	{
        mToy = toy;
        // star is nullable, and a missing star counts as level 0.
        mToyLevel = (mToy.star == null) ? 0 : (int)(mToy.star);
        mTrans = transform;
	}

    void OnCollisionEnter(Collision collision)
    {
        // Later enter events are ignored until OnCollisionExit clears startCollision, so the start
        // height comes from the first contact.
        if (startCollision)
        {
            return;
        }
        GameObject obj = collision.gameObject;
        double jizhuncoin = 0;
        if (mCatcher != null)
        {
            CatcherConfig config = mCatcher.GetCatcherConfig;
            if (config != null)
            {
                jizhuncoin = config.getRate(UserManager.getUserVip());

            }
        }
        if (obj!=null && "claws".Equals(obj.tag.Trim().ToLower()) && mToyLevel > UserManager.getUserVip())
        {
            startPosition = mTrans.position.y;
            showHeavy = false;
        }
        startCollision = true;
    }

    void OnCollisionStay(Collision collision)
    {
        // The mass is updated only on frames whose count is divisible by 3.
        if (Time.frameCount % 3 != 0)
        {
            return;
        }
        GameObject obj = collision.gameObject;
        if (obj!=null && "claws".Equals(obj.tag.Trim().ToLower()) && mToyLevel>UserManager.getUserVip())
        {
            if (mTrans.position.y > 3f)
            {	
				// Mass grows linearly with height: y = 3 gives 3*3326-5000 = 4978, and y = 4 gives
				// 8304. At or below 3 the mass is left unchanged.
				NGUIUtil.setRigidbodyMass(this.gameObject,mTrans.position.y*3326f-5000f);
            }
        }
    }

    public void sendShowTooHeavyAnimMsg()
    {
        // Sends the toy's star level to showTooHeavyAnim on the object named "Manager". The level
        // is 0 when star is unset.
        GameObject.Find("Manager").SendMessage("showTooHeavyAnim", mToy.star == null ? 0 : (int)(mToy.star));
    }

    void OnCollisionExit(Collision collision)
    {	
        GameObject obj = collision.gameObject;
		if (obj!=null && "claws".Equals(obj.tag.Trim().ToLower()))
        {
            // A toy whose level does not exceed the VIP level is also reset to 10 if it was left
            // heavier than 10.
            if (mToyLevel > UserManager.getUserVip() || NGUIUtil.getRigidbodyMass(this.gameObject) > 10f)
            {	
				NGUIUtil.setRigidbodyMass(this.gameObject, 10f);
                if (!showHeavy)
                {
                    if (mTrans.position.y - startPosition > 0.3f && mToyLevel > UserManager.getUserVip())
                    {
                        // mMotionControl must have been set through setMotionControl before this
                        // point is reached.
                        if (mMotionControl.getState() == MotionControl.State.CATCH_UP || mMotionControl.getState() == MotionControl.State.RELEASE_MOVE)
                        {		
                            showHeavy = true;
                        }
                    }
                }	
			}
        }

        // Any exit, whether from a claw or not, allows entry handling to run again.
        startCollision = false;
    }
}
