/// <summary>
/// Values of WarehouseType as ClientItem uses them.
/// </summary>
public enum WarehouseType
{
    Wall = 0,
    Planting = 1,
    Fertilizer = 2,
    Fruit = 3,
    Vegetables = 4,
    Grains = 5,
    Wood = 6,
}
