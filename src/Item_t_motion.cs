/*
 * Serializable motion row: ID, localized name and three ushort fields for type, currency and
 * default.
 */
using System;

[Serializable]
public class Item_t_motion
{
    //动作ID
    public uint f_id;
    //动作名称
    public string f_motion_name_old;
    public string f_motion_name { get { return Localization.Get(f_motion_name_old); } }
    //类型 
    public ushort f_motion_type;
    //货币类型 
    public ushort f_Currency;
    //无法获得隐藏
    public ushort f_Default;
}
