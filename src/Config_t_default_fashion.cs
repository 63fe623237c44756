/*
 * Serves the default fashion table loaded from a bundled asset, with rows indexed by f_IndexesId
 * in a dictionary built from Array on first use. Init puts the loaded asset into Singleton, and
 * every reader then goes through configDic. Readers either fetch a row or an action string by
 * model index, or read a reward string from one fixed row. EliminateDefault gathers the ClothesID
 * lists of the rows into one list and uses it to filter a caller's items.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ClientData;

public class Config_t_default_fashion : ScriptableObject
{
    private Dictionary<uint, Item_t_default_fashion> m_configDic;

    public Dictionary<uint, Item_t_default_fashion> configDic
    {
        get
        {
            // Built once from Array; when two rows share an f_IndexesId, the later row is kept.
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_default_fashion>();
                foreach (Item_t_default_fashion item in Array)
                {
                    m_configDic[item.f_IndexesId] = item;
                }
                return m_configDic;
            }
            else
            {
                return m_configDic;
            }
        }
    }

    public Item_t_default_fashion[] Array;

    public Item_t_default_fashion GetConfig(uint modelIndex)
    {
        if (configDic.ContainsKey(modelIndex))
        {
            return configDic[modelIndex];
        }
        return null;
    }
    /// <summary>
    /// Returns a new list that leaves out every item whose ItemID appears in some row's ClothesID,
    /// keeping the original order; originList itself is not changed. Example: ClothesID values {5,
    /// 9} and items with IDs 5, 7 and 9 leave only 7.
    /// </summary>
    public List<ClientItemData> EliminateDefault(List<ClientItemData> originList)
    {
        List<ClientItemData> itemDatas = new List<ClientItemData>();
        List<uint> Clothes = new List<uint>();
        // Reads keys 1 through Count, so rows must be keyed consecutively from 1; a missing key in
        // that range throws KeyNotFoundException.
        for (uint i = 1; i <= configDic.Count; i++)
        {
            foreach (uint v in configDic[i].ClothesID)
                Clothes.Add(v);
        }
        bool flag = false;
        foreach (ClientItemData item in originList)
        {

            flag = false;
            // A linear search, so the cost grows with the number of items times the number of
            // listed clothes IDs.
            for (int i = 0; i < Clothes.Count; i++)
            {
                if (Clothes[i] == item.ItemID)
                {
                    flag = true;
                    break;
                }
            }
            if (!flag)
            {
                itemDatas.Add(item);
            }
        }
        return itemDatas;
    }
    public string GetGift()
    {
        if (configDic != null)
            return configDic[7].f_rewad;
        else
            return null;
    }
    public string GetAction1(uint modelIndex)
    {
        if (configDic.ContainsKey(modelIndex))
        {
            return configDic[modelIndex].f_Action1;
        }
        return null;
    }
    public string GetAction2(uint modelIndex)
    {
        if (configDic.ContainsKey(modelIndex))
        {
            return configDic[modelIndex].f_Action2;
        }
        return null;
    }
    public string GetAction3(uint modelIndex)
    {
        if (configDic.ContainsKey(modelIndex))
        {
            return configDic[modelIndex].f_Action1;
        }
        return null;
    }
    public string GetAction4(uint modelIndex)
    {
        if (configDic.ContainsKey(modelIndex))
        {
            return configDic[modelIndex].f_Action1;
        }
        return null;
    }

    public static Config_t_default_fashion Singleton { get; private set; }

    public static void Init()
    {
        LoadFromBundle();
    }

    private static void LoadFromBundle()
    {
        Common.NormalAssetItem item = new Common.NormalAssetItem("data/t_default_fashion.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_default_fashion;
            item.Release();
        });
    }
}
