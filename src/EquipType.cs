/// <summary>
/// Values of EquipType as UI_ItemInfoPreviewWnd uses them.
/// </summary>
public enum EquipType
{
    Ride = 0,
    Walk = 1,
    Stand = 2,
    Sit = 3,
    Body = 4,
    Special = 5,
    Louyao = 6,
    Neck = 7,
    Jian = 8,
    YaoShen = 9,
    Leg = 10,
    Skirt = 11,
    Tuiyao = 12,
    UnderPants = 13,
    Face = 14,
    Hair = 15,
    Shoe = 16,
    Hat = 17,
    AttachedTrack = 18,
    Back = 19,
    Ear = 20,
    Necklace = 21,
}
