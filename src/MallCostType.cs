/// <summary>
/// Values of MallCostType as UI_FixNameWnd uses them.
/// </summary>
public enum MallCostType
{
    Rename = 0,
}
