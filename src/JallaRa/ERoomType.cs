namespace JallaRa
{
    /// <summary>
    /// Kind of room an invitation or lobby request is for; sent as a byte. ERoomType_UnKonw is the same value as ERoomType_Unknown.
    /// </summary>
    public enum ERoomType : byte
    {
        ERoomType_Unknown = 0,
        ERoomType_Common = 1,
        ERoomType_DanceGroup = 2,
        ERoomType_Wedding = 3,
        ERoomType_WeddingRoom = 4,
        ERoomType_WeddingDay = 5,
        ERoomType_Birthday = 6,
        ERoomType_HomeRoom = 7,
        ERoomType_HomeCourtyard = 8,
        ERoomType_IdolNotice = 9,
        ERoomType_IdolChampion = 10,
        ERoomType_IdolRoad = 11,
        ERoomType_PVP = 12,
        ERoomType_Sprite = 13,
        ERoomType_SpriteBattle = 14,
        ERoomType_SignStar = 15,
        ERoomType_DanceBall = 16,
        ERoomType_DreamIsland = 17,
        ERoomType_UnKonw = ERoomType_Unknown,
    }
}
