/*
 * Serializable row for one guide step, keyed by system, module and step IDs, with dialog position,
 * size, highlight and target UI.
 */
using System;

[Serializable]
public class Item_t_novice_guide_premium
{
    //新手引导系统ID
    public uint f_SystemID;
    //新手引导模块ID
    public uint f_ModuleID;
    //新手引导步骤ID
    public uint f_StepID;
    public string f_Content_old;
    public string f_Content { get { return Localization.Get(f_Content_old); } }
    //对话框坐标
    public string f_TextPos;
    //对话框尺寸
    public string f_TextSize;
    //提示箭头及高亮框
    public uint f_HightLight;	                //提示箭头及高亮框
    //Ui坐标
    public string f_TargetUI;
}
