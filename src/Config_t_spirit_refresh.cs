/*
 * Defines the per-area spirit refresh row and loads the refresh table into Singleton, keyed by
 * f_Areanumber. Rows expose a localized area name. They also parse their carnival time string into
 * a flat list of times on each call to GetTimeSpans.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
[Serializable]
public class Item_t_spirit_refresh
{
    public uint f_Areanumber;
    public string f_AreaName_old;
    public string f_Carnivaltime;
    public string f_Carnivaltimelimit;
    public uint f_timelimit;
    public string f_SpiritID;
    public string f_SpiritWeight;
    public string f_RareSpiritID;
    public string f_RareSpiritWeight;
    public uint f_RareSpiritpeoplelimit;
    public uint f_Spiritchance;
    public uint f_CarnivaSpiritchance;
    public uint f_RefreshInterval;
    public uint f_AreaSpiritMax;
    public string f_AreaName
    {
        get
        {
            return Localization.Get(f_AreaName_old);
        }
    }
    /// <summary>
    /// Each call parses the string again and returns a new list; nothing is cached.
    /// </summary>
    public List<TimeSpan> GetTimeSpans()
    {
        if (!string.IsNullOrEmpty(f_Carnivaltime))
        {
            // Ranges are split on '|' and their ends on '~', then flattened in order. For example,
            // "10:00~12:00|20:00~22:00" gives [10:00, 12:00, 20:00, 22:00].
            string[] strs = f_Carnivaltime.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            List<TimeSpan> times = new List<TimeSpan>();
            for (int i = 0; i < strs.Length; i++)
            {
                string[] strs2 = strs[i].Split(new char[] { '~' }, StringSplitOptions.RemoveEmptyEntries);
                for (int j = 0; j < strs2.Length; j++)
                {
                    TimeSpan time = new TimeSpan();
                    // A part that fails TimeSpan.TryParse is logged and skipped, so the list can
                    // come back with an odd count.
                    if (TimeSpan.TryParse(strs2[j], out time))
                    {
                        times.Add(time);
                    }
                    else
                    {
                        Debug.LogError("plan is error!");
                    }
                }
            }
            return times;
        }
        // A null or empty string gives null rather than an empty list, so callers must check for
        // null.
        return null;
    }
}
public class Config_t_spirit_refresh : ScriptableObject
{
    public static Config_t_spirit_refresh Singleton { get; private set; }
    private Dictionary<uint, Item_t_spirit_refresh> m_configDic;

    public Dictionary<uint, Item_t_spirit_refresh> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_spirit_refresh>();
                foreach (var temp in Array)
                {
                    // A later row with the same area number replaces the earlier one.
                    m_configDic[temp.f_Areanumber] = temp;
                }
            }
            return m_configDic;
        }
    }
    public Item_t_spirit_refresh[] Array;


    public static void Init()
    {
        LoadFromBundle();
    }
    private static void LoadFromBundle()
    {
        var item = new Common.NormalAssetItem("data/t_spirit_refresh.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_spirit_refresh;
            item.Release();
        });
    }


    public Item_t_spirit_refresh GetConfig(uint key)
    {
        if (configDic.ContainsKey(key))
        {
            return configDic[key];
        }
        return null;
    }
}
