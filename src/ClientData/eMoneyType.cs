namespace ClientData
{
    /// <summary>
    /// The currencies by the number the server sends for them (the same numbers as
    /// MallCurrencyType): Rmb is the gem currency, PaoTang the prop currency (pt).
    /// </summary>
    public enum eMoneyType : ushort
    {
        Rmb = 1,
        PaoTang = 2,
        Gold = 3,
        CourtyardMoney = 90,
    }
}
