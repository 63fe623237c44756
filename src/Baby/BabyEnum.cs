namespace Baby
{

    /// <summary>
    /// 动物化身状态
    /// </summary>
    public enum AvatarAnimaState
    {
        Couteract, //抵抗
        Idle, //默认
    }


    /// <summary>
    /// 婴儿服饰 用的枚举
    /// </summary>
    public enum BabyPart
    {
        /// <summary>
        /// Values follow item third-level types and are not contiguous; 5 and 7 to 11 are unused.
        /// </summary>
        BabyBack = 1, //婴儿3rd_type
        BabyCoat = 2,
        BabyPants = 3,
        BabyShose = 4,
        BabyHead = 6,
        /// <summary>
        /// BabyWrest is 12, and its comment says it covers 13 as well, so a part check may need a
        /// range.
        /// </summary>
        BabyWrest = 12, //~13
    }

    public enum EyeSp
    {
        statue = 0, //静态
        Blink, //眨眼
        OpenTheEyes, //睁眼
        CloseTheEyes, //闭眼
    }

    public enum MouthSp
    {
        statue = 0, //静态
        Open, //张
        Close, //闭
    }
}
