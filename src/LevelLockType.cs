/// <summary>
/// Values of LevelLockType as UI_BagWnd uses them.
/// </summary>
public enum LevelLockType
{
    OpenLevel = 0,
}
