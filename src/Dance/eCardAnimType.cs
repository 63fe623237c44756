namespace Dance
{
    /// <summary>
    /// How an animation card plays (config f_anim_type): once, held, while moving, or for two or three players.
    /// </summary>
    public enum eCardAnimType
    {
        Once = 0,
        Stay = 1,
        Movable = 2,
        Double = 3,
        Triple = 4,
    }
}
