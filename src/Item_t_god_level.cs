using System;

/// <summary>
/// One level row of the deity table, with its experience, rewards and shrine values.
/// </summary>
[Serializable]
public class Item_t_god_level
{
    //等级 
    public uint f_GodLevel;
    //等级经验 
    public uint f_GodExp;
    //等級道具獎勵
    public string f_ItemRewards;
    //神社家园值
    public uint f_BuildingValue;
    //神社文化值
    public uint f_CultureValue;
    //神社清洁值
    public uint f_CleanValue;
    //祈祷福袋大小
    public uint f_BlessingBagNum;	            //祈祷福袋大小
}
