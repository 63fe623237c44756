/*
 * Loads motion rows and indexes them two ways: by f_id, and by bag filter derived from each row's
 * f_motion_type. Both maps are built on first use and cached. GetMotions returns a new empty list
 * rather than null for a filter with no entry, while GetConfig returns null for an unknown id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class Config_t_motion : ScriptableObject
{
    private Dictionary<uint, Item_t_motion> m_configDic;
    private Dictionary<ClientData.ItemBagFilter_Special, List<Item_t_motion>> m_configDicType;

    public Item_t_motion[] Array;

    public Dictionary<uint, Item_t_motion> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_motion>();
                foreach (Item_t_motion data in Array)
                {
                    // Unlike indexer assignment, Add throws ArgumentException if two rows share an
                    // f_id.
                    m_configDic.Add(data.f_id, data);
                }
            }
            return m_configDic;
        }
    }

    public Dictionary<ClientData.ItemBagFilter_Special, List<Item_t_motion>> configDicType
    {
        get
        {
            if (m_configDicType == null)
            {
                m_configDicType = new Dictionary<ClientData.ItemBagFilter_Special, List<Item_t_motion>>();
                List<Item_t_motion> all = new List<Item_t_motion>(Array);
                // Walks each filter value from Motion_Walk through Motion_T in order, so each one
                // gets an entry even when it matches no motion.
                for (ClientData.ItemBagFilter_Special filter = ClientData.ItemBagFilter_Special.Motion_Walk; filter <= ClientData.ItemBagFilter_Special.Motion_T; filter++)
                {
                    // A row matches when its type, offset by Motion_Loiter's value, equals the
                    // filter. For example, a row with type 2 goes to the filter two values past
                    // Motion_Loiter.
                    List<Item_t_motion> motions = all.FindAll(s => (ClientData.ItemBagFilter_Special)(s.f_motion_type + (int)ClientData.ItemBagFilter_Special.Motion_Loiter) == filter);
                    if (!m_configDicType.ContainsKey(filter))
                    {
                        m_configDicType.Add(filter, motions);
                    }
                }
            }
            return m_configDicType;
        }
    }

    public List<Item_t_motion> GetMotions(ClientData.ItemBagFilter_Special filter)
    {
        if (!configDicType.ContainsKey(filter))
        {
            return new List<Item_t_motion>();
        }
        return configDicType[filter];
    }

    public Item_t_motion GetConfig(uint itemId)
    {
        if (!configDic.ContainsKey(itemId))
        {
            return null;
        }
        return configDic[itemId];
    }

    public static Config_t_motion Singleton {get; private set;}

	public static void Init()
	{
		LoadFromBundle();
	}

	private static void LoadFromBundle()
	{
		Common.NormalAssetItem normal = new Common.NormalAssetItem("data/t_motion.u");
		normal.Load(delegate() {
			Singleton = normal.AssetObj as Config_t_motion;
			normal.Release();
		});
	}

}
