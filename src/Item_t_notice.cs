using System;

/// <summary>
/// A subscription notice with the song, mode, team grade and a reward for each gender.
/// </summary>
[Serializable]
public class Item_t_notice
{
    //订阅ID
    public uint f_NoticeId;
    //名称
    public string f_NoticeName_old;
    /// <summary>
    /// The notice name and text are translated on read.
    /// </summary>
    public string f_NoticeName { get { return Localization.Get(f_NoticeName_old); } }
    //文本
    public string f_NoticeText_old;
    public string f_NoticeText { get { return Localization.Get(f_NoticeText_old); } }
    //人数
    public uint f_PeopleNum;
    //歌曲ID
    public uint f_MusicID;
    //难度
    public uint f_Difficulty;
    //模式
    public uint f_Pattern;	                //模式
    //报名后的队伍等级
    public uint f_Grade;
    //通知(触发)类型
    public uint f_NoticeLevel;
    //奖励 男
    public string f_MaleReward;
    //奖励 女
    public string f_FemaleReward;
    //随机规则 
    public uint f_RandomRule;
}
