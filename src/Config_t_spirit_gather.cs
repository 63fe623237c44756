/*
 * Defines the gather-activity row and loads the gather table into Singleton, keyed by
 * f_CollectionID on first use of configDic. Each row parses its coordinate string into numbers
 * lazily and resolves its display name through Localization on every read.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
[Serializable]
public class Item_t_spirit_gather
{
    /// <summary>
    /// 采集活动Id
    /// </summary>
    public uint f_CollectionID;
	/// <summary>
	/// 采集活动名称
	/// </summary>
	public string f_CollectionName_old;
    /// <summary>
    /// Art文件路径
    /// </summary>
    public string f_Art;
    /// <summary>
    /// 道具路径
    /// </summary>
    public string f_Item;
    /// <summary>
    /// 活动坐标
    /// </summary>
    public string f_ModelCoordinate;
    /// <summary>
    /// 坐标为Int列表
    /// </summary>
    [NonSerialized]
    private List<ushort> modePoints;
    /// <summary>
    /// 坐标为Int列表
    /// </summary>
    public List<ushort> ModePos
    {
        get
        {
            // The list is parsed once and cached. The field is NonSerialized, so it is never
            // stored with the asset and starts null after loading.
            if (modePoints == null)
            {
                modePoints = new List<ushort>();
                // Splitting on '|' drops empty parts, so "12|34||5" gives [12, 34, 5].
                // ushort.Parse throws on a non-number or on a value above 65535, and a null
                // f_ModelCoordinate throws before the split.
                string[] strs = f_ModelCoordinate.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < strs.Length; i++)
                {
                    modePoints.Add(ushort.Parse( strs[i]));
                }
            }
            return modePoints;
        }
    }
    public string f_CollectionName
    {
        get
        {
            // f_CollectionName_old holds the localization key; the text is looked up on each read
            // and not cached.
            return Localization.Get(f_CollectionName_old);
        }
    }
}
public class Config_t_spirit_gather : ScriptableObject
{
    public static Config_t_spirit_gather Singleton { get; private set; }
    private Dictionary<uint, Item_t_spirit_gather> m_configDic;

    public Dictionary<uint, Item_t_spirit_gather> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_spirit_gather>();
                foreach (var temp in Array)
                {
                    // A later row with the same f_CollectionID replaces the earlier one.
                    m_configDic[temp.f_CollectionID] = temp;
                }
            }
            return m_configDic;
        }
    }
    public Item_t_spirit_gather[] Array;


    public static void Init()
    {
        LoadFromBundle();
    }
    private static void LoadFromBundle()
    {
        var item = new Common.NormalAssetItem("data/t_spirit_gather.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_spirit_gather;
            item.Release();
        });
    }

    public Item_t_spirit_gather GetConfig(uint key)
    {
        if (configDic.ContainsKey(key))
        {
            return configDic[key];
        }
        return null;
    }
}
