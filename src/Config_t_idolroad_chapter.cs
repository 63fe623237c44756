/*
 * Holds the idol road chapter table that is loaded from an asset bundle, and indexes its rows by
 * f_ChapterID on the first lookup. Singleton is set only when the load callback runs.
 */
using System;
using System.Collections.Generic;
using Common;
using UnityEngine;


public class Config_t_idolroad_chapter : ScriptableObject
{
    private Dictionary<uint, Item_t_idolroad_chapter> configDict;
    public Item_t_idolroad_chapter[] Array;

    public Dictionary<uint, Item_t_idolroad_chapter> ConfigDict
    {
        get
        {
            if (configDict == null)
            {
                configDict = new Dictionary<uint, Item_t_idolroad_chapter>();
                foreach (Item_t_idolroad_chapter item in Array)
                {
                    // A later row with the same chapter ID replaces an earlier one. GetConfigById
                    // returns null for an unknown ID.
                    configDict[item.f_ChapterID] = item;
                }
            }
            return configDict;
        }
    }

    public Item_t_idolroad_chapter GetConfigById(uint id)
    {
        if (ConfigDict.ContainsKey(id))
        {
            return ConfigDict[id];
        }
        return null;
    }

    public static Config_t_idolroad_chapter Singleton { get; private set; }

    public static void Init()
    {
        LoadFromBundle();
    }

    static void LoadFromBundle()
    {
        NormalAssetItem item = new NormalAssetItem("data/t_idolroad_chapter.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_idolroad_chapter;
            item.Release();
        });
    }
}
