using System;

/// <summary>
/// Firework match settings; prices and lucky number ranges and weights are strings, while the
/// ratios are uints.
/// </summary>
[Serializable]
public class Item_t_partyisland_firework
{
    //普通价格
    public string f_NormalPrice;
    //豪华价格
    public string f_LuxuryPrice;
    //比赛时间
    public uint f_MatchTime;
    //全场等待时间
    public uint f_WaitTime;
    //幸运数字范围
    public string f_LuckNumRange;
    //幸运数字权重
    public string f_LuckNumWeight;
    //普通烟花幸运数字
    public uint f_NormalNum;
    //普通烟花胜利者加成
    public uint f_NormalWinNum;
    //普通烟花平局
    public uint f_NormalEqualNum;
    //普通烟花胜利者连续胜利
    public uint f_NormalWinContNum;
    //豪华烟花幸运数字
    public uint f_LuxuryNum;
    //豪华烟花胜利者加成
    public uint f_LuxuryWinNum;
    //豪华烟花平局
    public uint f_LuxuryEqualNum;
    //豪华烟花连续胜利
    public uint f_LuxuryWinContNum;
    //结算奖券倍率1
    public uint f_EndTicketRatio1;
    //结算奖券倍率2
    public uint f_EndTicketRatio2;
    //结算奖券倍率3
    public uint f_EndTicketRatio3;
    //奖池与胜利者奖励比例
    public uint f_RewardRatio;
    //奖池基础
    public uint f_RewardPoolRatio;
    //幸运奖品比例
    public uint f_LuckyAwardRatio;
    //幸运奖品比例 配置1-幸运1号
    public string f_LuckyAwardPartRatio;
    //第一名奖励
    public string f_FirstPrizeMale;
    //第一名奖励
    public string f_FirstPrizeFemale;
    //第二名奖励
    public string f_SecondPrizeMale;
    //第二名奖励
    public string f_SecondPrizeFemale;
    //第三名奖励
    public string f_ThirdPrizeMale;
    //第三名奖励
    public string f_ThirdPrizeFemale;
    //结算文本
    public uint f_GameText;
}
