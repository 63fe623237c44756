/// <summary>
/// Values of eDancePlayerType as DanceBallDanceGroupController uses them.
/// </summary>
public enum eDancePlayerType
{
    require = 0,
}
