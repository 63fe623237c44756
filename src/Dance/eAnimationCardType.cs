namespace Dance
{
    /// <summary>
    /// Kind of an animation card (config f_type); the values follow ClientData.eActionCardType.
    /// </summary>
    public enum eAnimationCardType
    {
        None = 0,
        Action = 1,
        Vehicle = 2,
        Fly = 3,
        SpriteMount = 4,
        Couple = 5,
        Baby = 6,
        Child = 7,
        HotSpring = 8,
        LoversAnim = 9,
    }
}
