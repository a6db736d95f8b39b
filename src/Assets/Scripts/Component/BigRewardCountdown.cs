/*
 * Each frame shows the time left until endTime in the countdown label. The first such frame also
 * shows the big-reward tip once. At or after endTime it clears the label, makes the toy disappear
 * once, and stops updating.
 */
using UnityEngine;

/// <summary>
/// 大奖机器中的倒计时: 显示到本期结束的剩余时间, 结束时大奖娃娃消失
/// </summary>
public class BigRewardCountdown : MonoBehaviour
{
	private LevelCatcher mLevelCatcher;

	private bool mTipShown = false;

	private bool mFinished = false;

	public void setLevelCatcher(LevelCatcher lc)
	{
		this.mLevelCatcher = lc;
	}

	void Update()
	{
		// Nothing happens until setLevelCatcher has run and endTime is set.
		if (mLevelCatcher == null || mFinished || mLevelCatcher.mLevelConfig == null || mLevelCatcher.mLevelConfig.endTime == null)
		{
			return;
		}

		long left = mLevelCatcher.mLevelConfig.endTime.Value - TimeUtil.currentTimeMillis();
		if (left <= 0)
		{
			mFinished = true;
			NGUIUtil.setLblContent(mLevelCatcher.mGOLblCountdown, string.Empty);
			mLevelCatcher.BigrewardToyDisappear();
			return;
		}

		NGUIUtil.setLblContent(mLevelCatcher.mGOLblCountdown, TimeUtil.toFormatStr(left));
		if (!mTipShown)
		{
			mTipShown = true;
			mLevelCatcher.showBigRewardTip();
		}
	}
}
