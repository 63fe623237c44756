/// <summary>
/// Values of ClothEquipUpOrDown as UI_RoomCommonWnd uses them.
/// </summary>
public enum ClothEquipUpOrDown
{
    Up = 0,
}
