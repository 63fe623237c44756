using System;

/// <summary>
/// A newbie gift that chains to the next gift through f_NextGiftId.
/// </summary>
[Serializable]
public class Item_t_noobgift
{
    //新人礼包ID 
    public uint f_GiftId;
    //下一个新手福利
    public uint f_NextGiftId;
    //时间 
    public uint f_Time;
    //奖励男生
    public string f_RewardM;
    //奖励女生
    public string f_RewardF;
}
