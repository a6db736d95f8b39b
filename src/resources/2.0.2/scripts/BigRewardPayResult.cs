/// <summary>
/// Holds a reward pool size and a flag for whether the big reward was caught.
/// </summary>
public class BigRewardPayResult
{
    public float RewardPoolSize;
    public bool BigRewardCatch;
}
