/// <summary>
/// Whether a blind-box good has been bought.
/// </summary>
public enum GoodBuyState
{
    NoPurchase = 0,
    Purchased = 1,
}
