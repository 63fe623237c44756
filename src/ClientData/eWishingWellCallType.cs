namespace ClientData
{
    /// <summary>
    /// 召唤类型
    /// </summary>
    public enum eWishingWellCallType : byte
    {
        /// <summary>
        /// Implicit values: Ten is 1 and Hundred is 2, which are not the draw counts.
        /// </summary>
        One = 0, //每次呼叫一个
        Ten, //十连
        Hundred //百连
    }
}
