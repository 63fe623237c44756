/// <summary>
/// Values of eMemberTitle as UI_DGBaseWnd uses them.
/// </summary>
public enum eMemberTitle
{
    GroupLeader = 0,
    Elders = 1,
}
