/*
 * Task tip rows with an icon, a value string and a localized name and description, exposed through
 * a Singleton ScriptableObject loaded from an asset bundle.
 */
using System;
using UnityEngine;
using Common;

[Serializable]
public class Item_t_master_tips
{
    //任务ID
	public uint f_ID;					
    //任务名称
    public string f_Name_old;
    /// <summary>
    /// Name and description are computed from their _old keys on each read and are not serialized.
    /// </summary>
    public string f_Name { get { return Localization.Get(f_Name_old); } }
    //任务icon
    public string f_IconName;					
    //道具id
    public string f_Value;					
    //任务描述
    public string f_Desc_old;
    public string f_Desc { get { return Localization.Get(f_Desc_old); } }
}
public class Config_t_master_tips : ScriptableObject
{
    public Item_t_master_tips[] Array;

    static public Config_t_master_tips Singleton { get; private set; }

    static public void Init()
    {
        LoadFromBundle();
    }

    //从AssetBundle中读取数据
    static void LoadFromBundle()
    {
        NormalAssetItem item = new NormalAssetItem("data/t_master_tips.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_master_tips;
            item.Release();
        });
    }
}
