/*
 * Serializable order row whose name is stored as a localization key.
 */
using System;

[Serializable]
public class Item_t_home_order_number
{
    //订单ID 
    public uint f_OrderID;
    //订单名字 
    public string f_OrderName_old;
    public string f_OrderName { get { return Localization.Get(f_OrderName_old); } }
    //解锁庄园等级 
    public uint f_HomeLevelOfUnlock;
}
