/// <summary>
/// Values of eSysConfigTable as UI_DanceRegimentListWnd uses them.
/// </summary>
public enum eSysConfigTable
{
    AutoJoinTribeCDTime = 0,
}
