/// <summary>
/// Values of EPlayerOpType as ui_IllPrevious uses them.
/// </summary>
public enum EPlayerOpType
{
    OP_Holding = 0,
    OP_Ride = 1,
    OP_DRide = 2,
    OP_AbaddonRide = 3,
    OP_AbaddonDRide = 4,
    OP_DressMagic = 5,
    OP_DressFairy = 6,
    OP_Combination = 7,
}
