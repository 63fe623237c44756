/// <summary>
/// Values of E_SUNDRY_TYPE as UI_SpiritSportsWnd.cs uses them.
/// </summary>
public enum E_SUNDRY_TYPE
{
    E_SUNDRY_SPORTS_PRICE = 0,
}
