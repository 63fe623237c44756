/// <summary>
/// Values of eUseAniCardType as UI_DanceBall_RoomWnd uses them.
/// </summary>
public enum eUseAniCardType
{
    Weapon = 0,
}
