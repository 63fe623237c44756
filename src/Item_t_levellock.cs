/*
 * Serializable row for a level-gated function: type, unlock level, building data, display flags
 * and two texts localized through Localization.
 */
using System;

[Serializable]
public class Item_t_levellock
{
    //解锁功能ID
    public uint f_FuncID;
    //解锁类型 
    public uint f_FuncType;
    //功能名称 
    public string f_FuncName_old;
    public string f_FuncName { get { return Localization.Get(f_FuncName_old); } }
    //解锁等级 
    public uint f_UnlockLevel;
    //建筑名称 
    public string f_BuildingName;
    //动态效果—1可解锁提示，返回后播放光效 
    public uint f_ShowEffect;
    //建筑类型 
    public uint f_BuildingType;
    //解锁描述
    public string f_content_old;
    /// <summary>
    /// f_content is computed from f_content_old on every read; Unity serializes only the field, not
    /// this property.
    /// </summary>
    public string f_content { get { return Localization.Get(f_content_old); } }
    //需达到等级
    public string f_level;
    //需在线时间
    public string f_time;
    //图标名字
    public string f_IconName;
    //是否显示在功能详情界面
    public uint f_IsShow;
}
