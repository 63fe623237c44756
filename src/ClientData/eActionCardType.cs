namespace ClientData
{
    /// <summary>
    /// Values after None are implicit: Action is 1 and ExclusiveMount is 10. Inserting an entry
    /// shifts every later value.
    /// </summary>
    public enum eActionCardType
    {
        None = 0,

        Action,         // 动作卡

        Mount,          // 坐骑卡

        Fly,            // 飞行卡

        SpriteMount,    // 小精灵坐骑卡

        Couple,         // 情侣动作卡

        Baby,           // 宝宝卡

        Child,          // 童年卡

        HotSpring,      // 温泉卡

        LoversAnim,     // 恋人系列动作卡

        ExclusiveMount, // 专属坐骑卡

        /// <summary>
        /// Sentinel one past the last real card (11), usable as a count or loop bound.
        /// </summary>
        Max,
    }

}
