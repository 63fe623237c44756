/// <summary>
/// Values of EQuitMode as UI_JapanWnd uses them.
/// </summary>
public enum EQuitMode
{
    Normmal = 0,
}
