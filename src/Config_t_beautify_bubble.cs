/*
 * Defines the serializable row type of the t_beautify_bubble table and the asset that holds its
 * rows, loaded from a bundle into Singleton. Unlike the keyed tables, it exposes only the raw
 * Array and builds no lookup index.
 */
using System;
using UnityEngine;

[Serializable]
public class Item_t_beautify_bubble
{
    public uint f_Index;
    public string f_Name_old;
    public string f_Name
    {
        get
        {
            // The name is looked up through Localization on every read, using f_Name_old as the
            // key.
            return Localization.Get(f_Name_old);
        }
    }
    public string f_Icon;
    public string f_Resource;
    public uint f_Order;
    public string f_Desc;
    public string f_Price;
    public string f_BgName;
    public string f_TopName;
    public string f_BubblePos;
    public uint f_BubbleType;
    public BeautifyButtlePosType m_BeautifyButtlePosType
    {
        get
        {
            // Any stored number is cast without a range check, so values outside the enum pass
            // through unchanged.
            return (BeautifyButtlePosType)f_BubbleType;
        }
    }
    public string f_GainPath;
    public string f_Description;
}

public class Config_t_beautify_bubble : ScriptableObject
{
    public Item_t_beautify_bubble[] Array;

    #region InitMethod
    public static Config_t_beautify_bubble Singleton
    {
        get;
        private set;
    }

    public static void Init()
    {
        LoadFromBundle();
    }

    private static void LoadFromBundle()
    {
        Common.NormalAssetItem item = new Common.NormalAssetItem("data/t_beautify_bubble.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_beautify_bubble;
            item.Release();
        });
    }
    #endregion
}
