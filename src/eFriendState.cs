/// <summary>
/// Values of eFriendState as ClientRoom uses them.
/// </summary>
public enum eFriendState
{
    eFriendState_Normal = 0,
}
