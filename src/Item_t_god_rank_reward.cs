/*
 * Serializable row linking a rank index and level to a reward string.
 */
using System;

[Serializable]
public class Item_t_god_rank_reward
{
    //排名奖励id，关联神明表的BlessingValue
    public uint f_RankIndex;
    //神像等级
    public uint f_SacrificeRank;
    //排名第一
    public string f_RankRewards;           
}
