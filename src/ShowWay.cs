/// <summary>
/// Values of ShowWay as UI_LobbyWnd uses them.
/// </summary>
public enum ShowWay
{
    needBack = 0,
}
