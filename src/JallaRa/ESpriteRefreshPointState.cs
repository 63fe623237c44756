namespace JallaRa
{
    /// <summary>
    /// State of a spirit refresh point; sent as a byte.
    /// </summary>
    public enum ESpriteRefreshPointState : byte
    {
        ESpriteRefreshPointState_Idle = 0,
        ESpriteRefreshPointState_Fighting = 1,
        ESpriteRefreshPointState_Destroy = 2,
    }
}
