/*
 * Serializable row of four uint values: ID, type, cost and drop ID.
 */
using System;

[Serializable]
public class Item_t_god_pray
{
    //祈祷界面购买按钮ID 
    public uint f_PrayID;
    //1为2021白色情人节
    public uint f_PrayType;
    //价格 
    public uint f_PrayCost;
    //掉落ID 
    public uint f_DropID;
}
