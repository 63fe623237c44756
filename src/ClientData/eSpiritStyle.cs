namespace ClientData
{
    /// <summary>
    /// 精灵专属类型
    /// </summary>
    public enum eSpiritStyle
    {
        /// <summary>
        /// Explicit values 0 to 4.
        /// </summary>
        None = 0, //无
        Combaination = 1, //组合
        Mount = 2, //坐骑
        Transformation = 3, //变身
        Incarnation = 4, //化身
    }
}
