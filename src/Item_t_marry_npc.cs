/*
 * Serializable row for a model used in dialogue; name and description are stored as keys and
 * localized on each read.
 */
using System;

[Serializable]
public class Item_t_marry_npc
{
    //模型索引
    public uint f_IndexID;
    //模型ID
    public uint f_Model;
    //角色服装
    public string f_Fashion;
    //谈话人名
    public string f_Name_old;
    public string f_Name { get { return Localization.Get(f_Name_old); } }
    //配音
    public string f_Desc_old;
    public string f_Desc { get { return Localization.Get(f_Desc_old); } }
}
