namespace ClientData
{
    /// <summary>
    /// Implicit values rise with rarity, from White (0) to Red (5), so comparing numbers compares
    /// quality.
    /// </summary>
    public enum eSpiritQuality
    {
        Quality_White = 0, //N品 白色
        Quality_Green , //R品 绿色
        Quality_Blue , //SR品 蓝色
        Quality_Purple , //SSR品 紫色
        Quality_Orange , //SP品 金色
        Quality_Red , //UR品 红色
        Quality_Super,
        
    }
}
