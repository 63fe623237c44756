/// <summary>
/// What a reward preview window is given: an activity id, a reward list, or a reward list for the small window.
/// </summary>
public enum ERewardPreviewType
{
    ActivityID = 0,
    Reward = 1,
    RewardSmaller = 2,
}
