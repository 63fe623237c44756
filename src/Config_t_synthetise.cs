/*
 * Holds the t_synthetise table loaded from an asset bundle and keyed by f_Formula. It can invert
 * the table into a map from each produced item ID to the formula IDs that produce it, reading each
 * row's f_SynthetiseItem through GameHelper.ParseRewardItem.
 */
using UnityEngine; using GameHelper = JallaRa.GameHelper;

using System;
using System.Collections.Generic;
using Common;



public class Config_t_synthetise : UnityEngine.ScriptableObject
{
    private Dictionary<uint, Item_t_synthetise> m_configDic;
	public  Item_t_synthetise[] Array;

    public Dictionary<uint, Item_t_synthetise> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_synthetise>();
                foreach (var value in Array)
                {
                    // The formula ID is the key, and a repeated f_Formula keeps the last row.
                    m_configDic[value.f_Formula] = value;
                }
            }
            return m_configDic;
        }
    }

    /// <summary>
    /// 获取变身合成公式
    /// Key：变身物品ID
    /// Value：公式列表
    /// </summary>
    /// <returns></returns>
    public Dictionary<uint, List<uint>> GetFormulas()
    {
        // The map is built fresh from configDic on each call. For example, formulas 101 and 102
        // whose items both parse to ID 7 give {7: [101, 102]}, and each formula ID appears at most
        // once per item.
        Dictionary<uint, List<uint>> formulas = new Dictionary<uint, List<uint>>();
        foreach (KeyValuePair<uint, Item_t_synthetise> pair in configDic)
        {
            JallaRa.RewardItemElem newItem = GameHelper.ParseRewardItem(pair.Value.f_SynthetiseItem);
            if (!formulas.ContainsKey(newItem.m_nItemID))
            {
                formulas.Add(newItem.m_nItemID, new List<uint>());
            }
            if (!formulas[newItem.m_nItemID].Contains(pair.Key))
            {
                formulas[newItem.m_nItemID].Add(pair.Key);
            }
        }
        return formulas;
    }

    public Item_t_synthetise GetConfig(uint key)
    {
        if (configDic.ContainsKey(key))
        {
            // An unknown formula ID returns null.
            return configDic[key];
        }
        return null;
    }

    public static Config_t_synthetise Singleton { get; private set; }

	public static void Init()
    {
		LoadFromBundle();
    }

	private static void LoadFromBundle()
	{
        var loading = new NormalAssetItem("data/t_synthetise.u");
		loading.Load(() => 
		{
			
                // Singleton is null until this callback runs.
                Singleton = loading.AssetObj as Config_t_synthetise;
                loading.Release();

					}
		);
	}
}
