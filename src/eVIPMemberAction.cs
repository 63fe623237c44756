/// <summary>
/// Values of eVIPMemberAction as OpeningShowController uses them.
/// </summary>
public enum eVIPMemberAction
{
    Video = 0,
}
