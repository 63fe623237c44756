/*Client Config*/
using System;
using System.Collections.Generic;
using UnityEngine;

public class Config_t_equip_attribute : ScriptableObject {
    private Dictionary<uint, Item_t_equip_attribute> m_configDic;

    /// <summary>
    /// Private, so callers go through GetConfig. It is built on first read from Array keyed by
    /// f_Attribute, and the later row wins on a repeated key.
    /// </summary>
    private Dictionary<uint, Item_t_equip_attribute> configDic
	{
		get
		{
			if (m_configDic == null)
			{
				m_configDic = new Dictionary<uint, Item_t_equip_attribute>();
				foreach (Item_t_equip_attribute item in Array)
				{
                    m_configDic[item.f_Attribute] = item;
				}
			}
			return m_configDic;
		}
	}

    /// <summary>
    /// Returns null when no row carries this attribute ID.
    /// </summary>
    public Item_t_equip_attribute GetConfig(uint id)
    {
        if (!configDic.ContainsKey(id))
            return null;

        return configDic[id];
    }

	public Item_t_equip_attribute[] Array;

    public static Config_t_equip_attribute Singleton { get; private set; }

    public static void Init() {
        LoadFromBundle();
    }

    private static void LoadFromBundle()
    {
        Common.NormalAssetItem item = new Common.NormalAssetItem("data/t_equip_attribute.u");
        item.Load(() => {
            // Singleton stays null until this callback runs; the as-cast gives null if the asset
            // is another type.
            Singleton = item.AssetObj as Config_t_equip_attribute;
            item.Release();
        });
    }
} //Config_t_equip_attribute
