/// <summary>
/// Which monthly quest reward is claimed.
/// </summary>
public enum MonthQuestRewardType
{
    RewardType_Comm = 0,
    RewardType_Gold = 1,
    RewardType_Double = 2,
}
