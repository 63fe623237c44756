/// <summary>
/// Values of ItemType_DB as RoleDetailsLogic.BagFittingClothesLogic uses them.
/// </summary>
public enum ItemType_DB
{
    ItemType_Vehicle = 0,
}
