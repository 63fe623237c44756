/*
 * Master level rows with experience, several uint stats, a ushort level limit, and a title prefix
 * and suffix localized on read, kept in a ScriptableObject loaded from an asset bundle into
 * Singleton.
 */
using System;
using UnityEngine;
using Common;

[Serializable]
public class Item_t_master_level
{
    //等级
	public uint f_RoleLevel;					
    //升级经验
    public uint f_RoleExp;					
    //不涉及
    public uint f_Attack;					
    //不涉及
    public uint f_HitPoint;					
    //不涉及
    public uint f_MagicPoint;					
    //不涉及
    public uint f_AtkSpeed;					
    //不涉及
    public uint f_Crit;					
    //不涉及
    public uint f_CritDamage;					
    //等级限制
    public ushort f_LevelLimit;					
    //前缀 old
    public string f_TitleFront_old;
    /// <summary>
    /// Both title properties call Localization.Get on each read; the asset stores only the _old
    /// keys.
    /// </summary>
    public string f_TitleFront { get { return Localization.Get(f_TitleFront_old); } }
    //后缀 old
    public string f_TitleAfter_old;					
    public string f_TitleAfter { get { return Localization.Get(f_TitleAfter_old); } }
}
public class Config_t_master_level : ScriptableObject
{
    public Item_t_master_level[] Array;

    static public Config_t_master_level Singleton { get; private set; }

    static public void Init()
    {
        LoadFromBundle();
    }

    //从AssetBundle中读取数据
    static void LoadFromBundle()
    {
        NormalAssetItem item = new NormalAssetItem("data/t_master_level.u");
        item.Load(() =>
        {
            // Singleton stays null until this callback runs, or if the cast fails.
            Singleton = item.AssetObj as Config_t_master_level;
            item.Release();
        });
    }
}
