namespace Dance
{
    /// <summary>
    /// Number of keys in one dynamic-mode group; the value is the key count.
    /// </summary>
    public enum eDynamicKeyGroupType : byte
    {
        Key4 = 4,
        Key6 = 6,
        Key8 = 8,
        Key10 = 10,
        Key12 = 12,
    }
}
