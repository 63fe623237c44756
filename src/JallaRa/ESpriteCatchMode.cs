namespace JallaRa
{
    /// <summary>
    /// How a spirit is caught (GM message, a byte).
    /// </summary>
    public enum ESpriteCatchMode : byte
    {
        ESpriteCatchMode_Normal = 0,
        ESpriteCatchMode_Fight = 1,
    }
}
