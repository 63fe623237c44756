/// <summary>
/// An item's first-level type (Item_t_item.f_Type1), under the names the mall searches, the
/// item config and the clothes preview give it. The values are those of Item_1stType:
/// 0 clothes and accessories (equipped on the character), 1 consumables (their second type 11..15
/// being the baby consumables, see ClientItemData), 2 baby equipment.
/// </summary>
public enum ItemType : byte
{
    Item_Decorate = 0,   // 装扮
    Equip = 0,
    SHIZHUANG = 0,       // 时装
    Item_Equip = 1,      // 道具
    Item_Pack = 2,       // 宝宝装备
    PEIDAI = 2,          // 佩戴
}
