namespace ClientData
{
    public enum ePokedexType
    {
        /// <summary>
        /// -1 is outside the indexed range; XZHX is 0 and XSJR is 4.
        /// </summary>
        None = -1,
        XZHX,       //星珠幻型
        XGGY,       //星歌工艺
        XYXY,       //星游仙仪
        QXHY,       //秋星幻羽
        XSJR,       //星色精绒
        /// <summary>
        /// Sentinel 5 equals the number of real types.
        /// </summary>
        Max,
    }
}
