using System;

/// <summary>
/// One deity row; the five blessing values and rewards form numbered pairs, 1 through 5.
/// </summary>
[Serializable]
public class Item_t_god
{
    //神明ID 
    public uint f_GodID;
    //神明名称 old
    public string f_GodName_old;
    /// <summary>
    /// Each read looks the translated name up by the _old key, and nothing is cached.
    /// </summary>
    public string f_GodName { get { return Localization.Get(f_GodName_old); } }
    //神明等级上限 
    public uint f_LevelCap;
    //头像资源
    public string f_HeadResource;
    //模型资源
    public string f_ModeResource;
    //模型高度
    public float f_ModeHeight;
    //需要提交的材料及数量
    public string f_Materials;
    //对应的祭神玩法包
    public string f_SacrificeStageID;
    //玩法排名
    public string f_SacrificeRankIndex;
    //红点 
    public uint f_BlessingValue1;
    //红点奖励
    public string f_BlessingReward1;       
    //回馈 
    public uint f_BlessingValue2;
    //回馈奖励
    public string f_BlessingReward2;       
    //红包 
    public uint f_BlessingValue3;
    //红包奖励
    public string f_BlessingReward3;       
    //党旗 
    public uint f_BlessingValue4;
    //党旗奖励
    public string f_BlessingReward4;       
    //横幅 
    public uint f_BlessingValue5;
    //横幅奖励
    public string f_BlessingReward5;       
}
