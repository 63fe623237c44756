namespace ClientData
{
    /// <summary>
    /// Stored as a byte, so values must stay within 0 to 255.
    /// </summary>
    public enum UIFriendTagType : byte
    {
        Friend = 0,//好友
        Lover = 1,//情侣
        Group = 2,//仙宗
        DanceLately = 3,//近期
        BlackList = 4,//黑名单
    }
}
