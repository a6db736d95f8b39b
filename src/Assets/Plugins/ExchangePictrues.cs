/*
 * Shows the names in mPics one after another as this object's sprite. The sprite changes at most
 * once per mDivideTime seconds, checked once per frame in LateUpdate.
 */
using UnityEngine;

/// <summary>
///  交换图片
/// </summary>
public class ExchangePictrues : MonoBehaviour
{
    public string[] mPics;

    private long mIndex = 0;

    public float mDivideTime = 0.5f;

    private float mLastTime = 0f;

    void LateUpdate()
    {

        if (mPics != null && mPics.Length > 0 && ((Time.time - mLastTime) >= mDivideTime))
        {
            long maxLength = mPics.Length;
            long index = (mIndex++) % (maxLength);
            NGUIUtil.setSpriteContent(this.gameObject, mPics[index]);
            // After the last name mIndex goes back to 0. With 3 names the sprite indices run 0, 1,
            // 2, 0.
            if (index == maxLength - 1)
            {
                mIndex = 0;
            }
            mLastTime = Time.time;
        }

    }

}
