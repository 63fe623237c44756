/// <summary>
/// The shopping carts and how the cart window is opened. ShoppingCartData keeps one goods list
/// per value below Max (its array of 8 must match Max). The special carts of a one-item direct
/// purchase are the quick-buy carts.
/// </summary>
public enum OpenShoppingCartType
{
    OpenShoppingCart = 0,
    SendShoppingCart = 1,
    Buy = 2,
    BuyAll = 3,
    Send = 4,
    SendAll = 5,
    QuickBuy = 6,
    QuickBuyAndUse = 7,
    Max = 8,

    specialShoppingCart = QuickBuy,
    specialShoppingCart_AndUse = QuickBuyAndUse,
}
