/*Client Config*/
using System;
using System.Collections.Generic;
using UnityEngine;

public class Config_t_Dressup : ScriptableObject
{
    /// <summary>
    /// Lazily built index of Array keyed by f_ItemID; when two rows share an ID, the later row in
    /// Array is the one kept.
    /// </summary>
    private Dictionary<uint, Item_t_Dressup> m_configDic;
    public Dictionary<uint, Item_t_Dressup> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_Dressup>();
                foreach (Item_t_Dressup item in Array)
                {
                    m_configDic[item.f_ItemID] = item;
                }
                return m_configDic;
            }
            else
            {
                return m_configDic;
            }
        }
    }

    /// <summary>
    /// These caches are excluded from serialization, so they start null at runtime and are filled
    /// by the getters below.
    /// </summary>
    [NonSerialized]
    private List<Item_t_Dressup> _ThemeList;

    [NonSerialized]
    private List<Item_t_Dressup> _BgList;

    [NonSerialized]
    private List<Item_t_Dressup> _AllDressup;

    public Item_t_Dressup[] Array;

    /// <summary>
    /// Returns null for an unknown ID instead of throwing.
    /// </summary>
    public Item_t_Dressup GetConfig(uint itemId)
    {
        if (configDic.ContainsKey(itemId))
        {
            return configDic[itemId];
        }
        return null;
    }

    public List<Item_t_Dressup> GetThemeList
    {
        get
        {
            // Filled once with the configDic rows whose f_Type is 1. The same list instance is
            // returned on every later read, so a caller that edits it changes what later readers
            // see.
            if (_ThemeList == null)
            {
                _ThemeList = new List<Item_t_Dressup>();
                foreach (var pair in configDic)
                {
                    if (pair.Value.f_Type == 1)
                    {
                        _ThemeList.Add(pair.Value);
                    }
                }
                return _ThemeList;
            }
            return _ThemeList;
        }
    }

    public List<Item_t_Dressup> GetBgList
    {
        get
        {
            // Same build-once pattern as GetThemeList, but it keeps rows whose f_Type is 2.
            if (_BgList == null)
            {
                _BgList = new List<Item_t_Dressup>();
                foreach (var pair in configDic)
                {
                    if (pair.Value.f_Type == 2)
                    {
                        _BgList.Add(pair.Value);
                    }
                }

                return _BgList;
            }
            return _BgList;
        }
    }

    public List<Item_t_Dressup> GetAllDressUp
    {
        get
        {
            // Holds every configDic row, whatever its f_Type.
            if (_AllDressup == null)
            {
                _AllDressup = new List<Item_t_Dressup>();
                foreach (var pair in configDic)
                {
                    _AllDressup.Add(pair.Value);
                }

                return _AllDressup;
            }
            return _AllDressup;
        }
    }

    /// <summary>
    /// Stays null until the callback passed to Load runs, so Init must have been called before
    /// anything reads it.
    /// </summary>
    public static Config_t_Dressup Singleton { get; private set; }

    public static void Init()
    {
        LoadFromBundle();
    }

    private static void LoadFromBundle()
    {
        Common.NormalAssetItem item = new Common.NormalAssetItem("data/t_Dressup.u");
        item.Load(() =>
        {
            // The as-cast leaves Singleton null if the loaded object is not this type, and the
            // asset item is released once the reference is taken.
            Singleton = item.AssetObj as Config_t_Dressup;
            item.Release();
        });
    }
} //Config_t_Dressup
