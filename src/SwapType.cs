/// <summary>
/// How an item is handed out (Item_t_item.f_AssignmentType). The mall's name searches list only
/// the goods below EquipType, the plainly sold ones.
/// </summary>
public enum SwapType : ushort
{
    Normal = 0,
    EquipType = 1,
}
