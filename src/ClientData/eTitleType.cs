namespace ClientData
{
    /// <summary>
    /// 称号类型
    /// </summary>
    public enum eTitleType
    {
        /// <summary>
        /// Max (3) is one past the last real kind.
        /// </summary>
        None = 0,
        AddTitle = 1,    //增加称号
        UpdateTitle = 2, //更新称号 ( 如过期 )
        Max = 3,
    }
}
