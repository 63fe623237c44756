/// <summary>
/// Values of BuyFromType as UI_MallWnd uses them: the buy type that ClientMall sends and the
/// reply echoes (a buy-all is 1, a single buy 0).
/// </summary>
public enum BuyFromType
{
    All = 1,
}
