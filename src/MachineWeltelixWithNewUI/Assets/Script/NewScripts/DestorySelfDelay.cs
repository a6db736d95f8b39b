using UnityEngine;

public class DestorySelfDelay : MonoBehaviour
{

    float mStartTime = 0.0f;
    public float lifeTime = 1.0f;

    // Use this for initialization
    void Start()
    {
        mStartTime = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        if ((Time.time - mStartTime) >= lifeTime)
        {
            Destroy(this.gameObject);
        }
    }
}
