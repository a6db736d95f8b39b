/*
 * Drives a three-part claw through Unity ConstantForce components. When released, each part gets a
 * negative torque about its local x axis and no downward force. When catching, the torque is
 * zeroed and each part gets a downward force of catchForce. Start caches the components and sets
 * the release pose, so Catch depends on Start having run. ChangeCatcher may overwrite catchForce,
 * which otherwise keeps FORCE_CATCH.
 */
using UnityEngine;

public class ClawForceControl : MonoBehaviour
{
    public const float FORCE_RELEASE = 100f;
    public const float FORCE_CATCH = 200.0f;

    public GameObject claw1, claw2, claw3;
    
    private ConstantForce constantForce1;
    private ConstantForce constantForce2;
    private ConstantForce constantForce3;

    private Collider collider1;
    private Collider collider2;
    private Collider collider3;

    private float mCatchForce = FORCE_CATCH;
    public float catchForce
    {
        get { return mCatchForce; }
        set { mCatchForce = value; }
    }

    void Start()
    {
        Rigidbody rb1 = claw1.GetComponent<Rigidbody>();
        Rigidbody rb2 = claw2.GetComponent<Rigidbody>();
        Rigidbody rb3 = claw3.GetComponent<Rigidbody>();

        constantForce1 = claw1.GetComponent<ConstantForce>();
        constantForce2 = claw2.GetComponent<ConstantForce>();
        constantForce3 = claw3.GetComponent<ConstantForce>();

        collider1 = claw1.GetComponent<Collider>();
        collider2 = claw2.GetComponent<Collider>();
        collider3 = claw3.GetComponent<Collider>();

        // The claw starts in the release pose, with a relativeTorque of (-100, 0, 0) on each part.
        constantForce1.relativeTorque = Vector3.right * -FORCE_RELEASE;
        constantForce2.relativeTorque = Vector3.right * -FORCE_RELEASE;
        constantForce3.relativeTorque = Vector3.right * -FORCE_RELEASE;
    }

    public void Catch(bool catchOrRelease)
    {
        // Release clears the downward force before it puts the opening torque back.
        if (catchOrRelease == false)
        {
            constantForce1.force = Vector3.down * 0.0f;
            constantForce2.force = Vector3.down * 0.0f;
            constantForce3.force = Vector3.down * 0.0f;

            constantForce1.relativeTorque = Vector3.right * -FORCE_RELEASE;
            constantForce2.relativeTorque = Vector3.right * -FORCE_RELEASE;
            constantForce3.relativeTorque = Vector3.right * -FORCE_RELEASE;
        }
        else
        {
            // Zeroing the torque leaves only the downward force acting. With the default 200, each
            // force becomes (0, -200, 0).
            constantForce1.relativeTorque = Vector3.right * 0.0f;
            constantForce2.relativeTorque = Vector3.right * 0.0f;
            constantForce3.relativeTorque = Vector3.right * 0.0f;

            constantForce1.force = Vector3.down * mCatchForce;
            constantForce2.force = Vector3.down * mCatchForce;
            constantForce3.force = Vector3.down * mCatchForce;
        }
    }
}
