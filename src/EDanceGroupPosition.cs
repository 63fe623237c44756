/// <summary>
/// Values of EDanceGroupPosition as DanceGroupInfo uses them.
/// </summary>
public enum EDanceGroupPosition
{
    EDGP_MEMBER = 0,
    EDGP_OWNER = 1,
}
