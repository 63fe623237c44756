namespace JallaRa
{
    /// <summary>
    /// How a player enters or leaves the world-tour drum (taiko) game; sent as a byte.
    /// </summary>
    public enum EWorldTourTaikoType : byte
    {
        EWorldTourTaikoType_NormalEnter = 0,
        EWorldTourTaikoType_AutoEnter = 1,
        EWorldTourTaikoType_Quit = 2,
    }
}
