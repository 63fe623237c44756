/// <summary>
/// Values of BuyFromType as UI_MallWnd uses them.
/// </summary>
public enum BuyFromType
{
    All = 0,
}
