using System;

/// <summary>
/// Party island constants; the invite reply time is given in seconds.
/// </summary>
[Serializable]
public class Item_t_partyisland_constant
{
    //岛屿人数上线
    public uint f_PeppleLimt;
    //每日随机任务数量
    public uint f_DailyTaskNum;
    //情侣任务
    public uint f_CoupleTaskNum;
    //邀请玩家限制
    public uint f_InviteTimeLimit;
    //玩家接受邀请限制
    public uint f_InvitedTimeLimit;
    //邀请回复时间 秒
    public uint f_InviteOverTime;
    //赠送礼物时间间隔
    public uint f_SendGiftLimit;
    //接受礼物限制数量
    public uint f_ReceiveGiftLimit;
    //琴房索引
    public uint f_PianoIndex;
    //模型
    public string f_ModelResourcePiano;
    //bgm
    public string f_PianoID;
    //大钢琴范围
    public float f_PianoBgmRange;
    //小钢琴
    public string f_ModelResourceClose;
    //掉落个数
    public uint f_GiveNum;
    //发起烟火玩家数量
    public uint f_FireworksManLimit;
    //可邀请玩家数量
    public uint f_FireworksInviteLimit;
    //解锁聊天道具需消耗的币种
    public ushort f_unlockchatcost;
    //解锁全时段聊天 小时为单位
    public uint f_unlockchattime;
    //送礼选人数量上限
    public ushort f_SelectMax;
    //拍手时间
    public uint f_HandClapTime;
    //岛屿体力
    public uint f_PartyIslandExp;
    //岛屿体力值上限
    public uint f_UpperLimitExp;
    //礼物坐标
    public string f_GiftCoordinates;
    //礼物刷新
    public uint f_GiftRefreshNum;
    /// <summary>
    /// Works together with f_GiftRefreshNum to set how island gifts refresh.
    /// </summary>
    public uint f_GiftRefreshTimeInterval;
}
