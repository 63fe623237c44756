/// <summary>
/// Values of eAnimCardType as UI_DanceBall_RoomWnd uses them.
/// </summary>
public enum eAnimCardType
{
    Num1 = 0,
}
