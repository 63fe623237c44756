/*
 * Holds the handbook mall table that is loaded from an asset bundle. It serves rows filtered by a
 * mall category and a player gender, or indexed by f_ExchangeID. Gender matching looks up each
 * row's first item in Config_t_item, so that config must be loaded before any filtering.
 */
using System;
using System.Collections.Generic;
using Common;
using UnityEngine;

public class Config_t_Illustratedhandbook_Mall : ScriptableObject
{
    [NonSerialized]
    private Dictionary<uint, Item_t_Illustratedhandbook_Mall> illMallDict;
    public Item_t_Illustratedhandbook_Mall[] Array;

    [NonSerialized]
    private List<Item_t_Illustratedhandbook_Mall> illCurList = new List<Item_t_Illustratedhandbook_Mall>();
    public List<Item_t_Illustratedhandbook_Mall> GetConfigListByType(IllMallObjType type, ClientData.Sex_Type sex)
    {
        illCurList.Clear();
        if (type == IllMallObjType.All)
        {
            for (int i = 0, len = Array.Length; i < len; i++)
            {
                if (matchSex(Array[i], sex))
                {
                    illCurList.Add(Array[i]);
                }
            }
        }
        else if (type == IllMallObjType.Recommond)
        {
            for (int i = 0, len = Array.Length; i < len; i++)
            {
                if (Array[i].f_Recommend == 1 && matchSex(Array[i], sex))
                {
                    illCurList.Add(Array[i]);
                }
            }
        }
        else
        {
            // Other categories map to a row type by subtracting 3 from the enum value, so a
            // category whose value is 5 selects rows with f_Type 2.
            for (int i = 0, len = Array.Length; i < len; i++)
            {
                if (Array[i].f_Type == (int)type - 3 && matchSex(Array[i], sex))
                {
                    illCurList.Add(Array[i]);
                }
            }
        }
        return illCurList;
    }

    /// <summary>
    /// Keyed by f_ExchangeID; a later row with the same ID replaces an earlier one.
    /// </summary>
    public Dictionary<uint, Item_t_Illustratedhandbook_Mall> IllMallDict
    {
        get
        {
            if (illMallDict == null)
            {
                illMallDict = new Dictionary<uint, Item_t_Illustratedhandbook_Mall>();
                for (int i = 0; i < Array.Length; i++)
                {
                    uint illHandBookID = Array[i].f_ExchangeID;
                    illMallDict[illHandBookID] = Array[i];
                }
            }
            return illMallDict;
        }
    }

    /// <summary>
    /// A row passes when its first item exists in Config_t_item and at least one of these holds:
    /// the item's f_Type1 is nonzero, the row's f_Gender is 2, or f_Gender equals the numeric sex
    /// value. A missing item rejects the row, and a non-numeric first ID throws.
    /// </summary>
    private bool matchSex(Item_t_Illustratedhandbook_Mall config, ClientData.Sex_Type sex)
    {
        uint id = uint.Parse(config.ItemIdArray[0]);
        Item_t_item item = Config_t_item.Singleton.GetConfig(id);
        if (item != null)
        {
            if (item.f_Type1 == 0 && config.f_Gender != 2 && config.f_Gender != (byte)sex)
            {
                return false;
            }
            return true;
        }

        return false;
    }

    public static Config_t_Illustratedhandbook_Mall Singleton { get; private set; }

    public static void Init()
    {
        LoadFromBundle();
    }

    static void LoadFromBundle()
    {
        NormalAssetItem item = new NormalAssetItem("data/t_Illustratedhandbook_Mall.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_Illustratedhandbook_Mall;
            item.Release();
        });
    }
}
