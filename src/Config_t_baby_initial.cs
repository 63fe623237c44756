/*
 * Loads baby rows from "data/t_baby_initial.u" into the static Singleton and indexes them by
 * f_BabyID. Building that index also fills each row's BabyFashion array. As a result, the array
 * exists only after configDic or GetConfig has been used once.
 */
using UnityEngine;
using System.Collections.Generic;

public class Config_t_baby_initial : ScriptableObject
{
    Dictionary<uint, Item_t_baby_initial> m_configDic = null;
    public Item_t_baby_initial[] Array;
    public Dictionary<uint, Item_t_baby_initial> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_baby_initial>();
                foreach (var config in Array)
                {
                    m_configDic[config.f_BabyID] = config;
                    // Splitting on '|' sets the slot count: "101|102" gives two slots, and an
                    // empty string gives one.
                    string[] fashionIds = config.f_BabyFashion.Split('|');
                    config.BabyFashion = new uint[fashionIds.Length];
                    for (int singleIndex = 0; singleIndex < fashionIds.Length; singleIndex++)
                    {
						// A piece that is not a valid uint leaves its slot at 0, so "101|x" yields
						// [101, 0].
						uint.TryParse(fashionIds[singleIndex], out config.BabyFashion[singleIndex]);
                    }
                    
                }
            }
            return m_configDic;
        }
    }
    public Item_t_baby_initial GetConfig(uint id)
    {
        if (configDic.ContainsKey(id))
        {
            return configDic[id];
        }
        return null;
    }


    public static void Init()
    {
        LoadFromBundle();
    }

     static void LoadFromBundle()
    {
        var config_Item = new Common.NormalAssetItem("data/t_baby_initial.u");
        config_Item.Load(()
            =>
        {
            // Before this assignment, Singleton is null and no row has BabyFashion filled.
            Singleton = config_Item.AssetObj as Config_t_baby_initial;
            config_Item.Release();
        });
    }

    public static Config_t_baby_initial Singleton { get; private set; }
}
