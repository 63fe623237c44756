using System;

/// <summary>
/// A home shop item with its daily and total purchase limits, discount and listing window.
/// </summary>
[Serializable]
public class Item_t_home_purchase
{
    //物品ID 
    public uint f_ItemID;
    //商品名称 
    public string f_ItemName_old;
    /// <summary>
    /// The item name, looked up through Localization on every read.
    /// </summary>
    public string f_ItemName { get { return Localization.Get(f_ItemName_old); } }
    //货币类型 
    public ushort f_Currency;
    //物品类型 
    public ushort f_ItemType;
    //物品数量 
    public uint f_ItemCount;
    //物品价格 
    public uint f_Price3;
    //折扣 
    public uint f_Discount;
    //解锁等级 
    public uint f_UnlockLevel;
    //单日购买次数限制 
    public uint f_LimitedTimesPerDay;
    //总限制购买次数 
    public uint f_LimitedTimes;
    //界面显示 
    public ushort f_Show;
    //首次 
    public uint f_First;
    //礼物可送
    public ushort f_ShowGift;
    //上架时间 
    public string f_UpTime;
    //下架时间 
    public string f_DownTime;
}
