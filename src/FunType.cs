/// <summary>
/// Values of FunType as UI_WorldUpButtonWnd uses them: the trace IDs that
/// CommonFunJump.FunWndSkip routes to the windows of the same name.
/// </summary>
public enum FunType
{
    WishingWell = 12,
    IdolThrone = 24,
}
