/// <summary>
/// Values of eMemberTitle as UI_DGBaseWnd uses them: the built-in title ids (1 the leader, as
/// ClientDanceRegiment.Leader_TitleId and t_dance_company_jurisdiction, 3 the elders).
/// </summary>
public enum eMemberTitle
{
    GroupLeader = 1,
    Elders = 3,
}
