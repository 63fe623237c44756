/// <summary>
/// Definitions of the item-like config rows.
/// </summary>
public static class ItemConfigData_Def
{
    /// <summary>
    /// The kind of an action card (Item_t_animation_card.f_type), as UI_CellPartCard reads the
    /// same numbers: 2 room actions, 3 outfit actions, 4 spirit actions, 9 plain actions.
    /// </summary>
    public enum TypeOfItemEnum : byte
    {
        ENUM_ITEM_TYPE_ROOM_ACTION = 2,
        ENUM_ITEM_TYPE_OUTFIT = 3,
        ENUM_ITEM_TYPE_SPIRIT = 4,
        ENUM_ITEM_TYPE_ACTION = 9,
    }
}
