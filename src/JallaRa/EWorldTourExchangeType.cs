namespace JallaRa
{
    /// <summary>
    /// The world-tour exchange shops; sent as a byte.
    /// </summary>
    public enum EWorldTourExchangeType : byte
    {
        EWorldTourExchangeType_Sakura = 1,
        EWorldTourExchangeType_Rainbow = 2,
    }
}
