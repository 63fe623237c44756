/// <summary>
/// Values of FunType as UI_WorldUpButtonWnd uses them.
/// </summary>
public enum FunType
{
    IdolThrone = 0,
    WishingWell = 1,
}
