/*
 * Serializable row for a welfare egg: a date range, an item, a use count and rewards for each
 * gender.
 */
#pragma warning disable
using UnityEngine;
[System.Serializable]
public class Item_t_activity_welfare_egg
{
    public uint f_Index;
    public string f_BeginDate;
    public string f_EndDate;
    public uint f_ItemID;
    public uint f_UseNum;
    public string f_RewardMale;
    public string f_RewardFemale;
}
