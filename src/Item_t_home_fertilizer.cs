/*
 * Serializable row for a fertilizer item: price string, unlock level, acceleration time and coin
 * reward.
 */
using System;

[Serializable]
public class Item_t_home_fertilizer
{
    //物品ID 
    public uint f_ItemID;
    //v
    public string f_Price;        
    //庄园需求等级 
    public uint f_HomeLevelOfUnlock;
    //t
    public uint f_AccelerationTime;        
    //庄园币奖励 
    public uint f_HomeCoinAward;           
}
