/// <summary>
/// Values of EquipGroupType as UI_ItemInfoPreviewWnd uses them.
/// </summary>
public enum EquipGroupType
{
    Clothing = 0,
}
