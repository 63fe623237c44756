/*
 * Holds the world exchange rows loaded from an asset bundle and indexes them by exchange ID when
 * configDic is first read. Init starts the load, and the load callback sets Singleton. Building
 * the dictionary also fills each row's ExchangeItem and MaterialItem from its reward strings, so
 * those fields are set only after configDic or GetConfig has been used once.
 */
#pragma warning disable
using UnityEngine; using GameHelper = JallaRa.GameHelper;
using System.Collections.Generic;
public class Config_t_world_exchange: ScriptableObject
{
    public Item_t_world_exchange[] Array;

    private Dictionary<uint, Item_t_world_exchange> m_configDic;
    public Dictionary<uint, Item_t_world_exchange> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_world_exchange>();
                foreach (var config in Array)
                {
                    // This uses indexer assignment, so a repeated exchange ID keeps the later row
                    // instead of throwing.
                    m_configDic[ config.f_ExchangeID ] = config;
                    // Only the first entry parsed from each reward string is kept.
                    config.ExchangeItem = GameHelper.ParseRewards( config.f_ItemID )[0];
                    config.MaterialItem = GameHelper.ParseRewards( config.f_MaterialItem )[0];
                }
            }
            return m_configDic;
        }
    }
    public Item_t_world_exchange GetConfig(uint key)
    {
        if (configDic.ContainsKey(key))
        {
            return configDic[key];
        }
        return null;
    }

    public static Config_t_world_exchange Singleton { get; private set; }

    public static void Init()
    {
        LoadFromBundle();
    }

    static void LoadFromBundle()
    {
        var asset = new Common.NormalAssetItem("data/t_world_exchange.u");

        asset.Load(() => {
            Singleton = asset.AssetObj as Config_t_world_exchange;
            asset.Release();
        });
    }
}
