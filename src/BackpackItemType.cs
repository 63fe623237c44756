/// <summary>
/// Values of BackpackItemType as UI_StarLightVipWnd uses them.
/// </summary>
public enum BackpackItemType
{
    Backpack_Item = 0,
    Backpack_Equip = 1,
}
