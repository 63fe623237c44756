/// <summary>
/// Values of ItemLevel as UI_IllRide uses them.
/// </summary>
public enum ItemLevel
{
    Gem = 0,
    Gold = 1,
    Silver = 2,
}
