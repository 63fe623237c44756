/// <summary>
/// Where a dance-group title reward is shown.
/// </summary>
public enum DanceGroupTitleRewardType
{
    SceneUI = 0,
    Wnd = 1,
}
