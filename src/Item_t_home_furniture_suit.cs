/*
 * Serializable row for a furniture suit; its name is looked up through Localization on each read
 * of f_SuitName.
 */
using System;

[Serializable]
public class Item_t_home_furniture_suit
{
    //套装ID 
    public uint f_SuitID;
    //套装名称
    public string f_SuitName_old;
    public string f_SuitName { get { return Localization.Get(f_SuitName_old); } }
    //家具列表 
    public string f_FurnitureList;
    //购买方式 
    public ushort f_PurchaseType;
    //物品ID 
    public uint f_ItemID;
    //界面显示 
    public string f_Show;
}
