/// <summary>
/// The sub windows of the constellation window; None shows none.
/// </summary>
public enum SubWindow
{
    None = 0,
    LightStar = 1,
    StarPlate = 2,
    ClothUpgrade = 3,
}
