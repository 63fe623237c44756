/// <summary>
/// State of a collection (illustration) reward.
/// </summary>
public enum IllRewardState
{
    NotFinish = 0,
    UnCanGet = 1,
    CanGet = 2,
    HasGet = 3,
}
