namespace JallaRa
{
    /// <summary>
    /// How many spirit eggs one hatch request opens.
    /// </summary>
    public enum ESpriteHatchType : byte
    {
        ESpriteHatchType_Once = 1,
        ESpriteHatchType_Ten = 2,
    }
}
