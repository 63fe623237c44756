/// <summary>
/// Values of EQuitRoomReason as UI_YachtPartyRoomWnd uses them.
/// </summary>
public enum EQuitRoomReason
{
    ENone = 0,
}
