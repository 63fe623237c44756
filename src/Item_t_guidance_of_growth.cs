/*
 * Serializable row describing one unlockable function: IDs, unlock level, trace ID and a show
 * flag, plus three texts read through Localization.
 */
using System;

[Serializable]
public class Item_t_guidance_of_growth
{
    //ID 
    public uint f_TypeID;           //ID
    //类型 
    public uint f_TypeEnum;           //类型
    //类型名称
    public string f_TypeName_old;
    /// <summary>
    /// Looks the key up through Localization on every read; only the _old key is stored in the
    /// asset.
    /// </summary>
    public string f_TypeName { get { return Localization.Get(f_TypeName_old); } }
    //功能名称
    public string f_FunctionName_old;
    public string f_FunctionName { get { return Localization.Get(f_FunctionName_old); } }
    //功能描述
    public string f_FunctionDescribe_old;
    public string f_FunctionDescribe { get { return Localization.Get(f_FunctionDescribe_old); } }
    //解锁等级 
    public uint f_Level;           //解锁等级
    //追踪ID
    public uint f_TraceID;
    //是否需要显示在成长指引的功能列表页
    public uint f_ShowInGuidance;
}
