/// <summary>
/// Values of FurnitureMap as CourtyardInternalRoom uses them.
/// </summary>
public enum FurnitureMap
{
    Pos = 0,
}
