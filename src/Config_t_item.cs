/*
 * Holds the item table loaded from an asset bundle and serves lookups over it. The first read of
 * configDic indexes Array by f_ItemID and, in the same pass, groups rows by f_AssignmentType, so
 * every lookup goes through configDic before it touches the grouping. Init starts an asynchronous
 * load, and Singleton stays null until its callback runs.
 */
using Common;
using System;
using System.Collections.Generic;
using TFloat = System.Single;
using TString = System.String;
using TUShort = System.UInt16;
using TUInt = System.UInt32;
using UnityEngine;

public class Config_t_item : ScriptableObject {
	public Item_t_item[] Array;
	/// <summary>
	/// 觉醒服装类型
	/// </summary>
	const uint ClothAwakenType = 28;

	Dictionary<TUInt, Item_t_item> m_configDic;
	Dictionary<TUShort, List<Item_t_item>> m_DicAssignment;//根据分配方式分类
	
	/// <summary>
	/// Built once, on first read. With a repeated f_ItemID the later row wins in this map, while
	/// both rows stay in their assignment list.
	/// </summary>
	public Dictionary<TUInt, Item_t_item> configDic {
		get {
			if (m_configDic == null)
			{
				m_configDic = new Dictionary<uint, Item_t_item>();
				m_DicAssignment = new Dictionary<ushort, List<Item_t_item>>();
				foreach (var item in Array)
				{
					m_configDic[item.f_ItemID] = item;

					if (!m_DicAssignment.ContainsKey(item.f_AssignmentType))
					{
						m_DicAssignment[item.f_AssignmentType] = new List<Item_t_item>();
					}
					m_DicAssignment[item.f_AssignmentType].Add(item);

				}
			}
			return m_configDic;
		}
	}
	
	public Item_t_item GetConfig(uint itemID)
	{
		if (configDic.ContainsKey(itemID))
		{
			return configDic[itemID];
		}

		// ID 0 is treated as no item and returns null without logging.
		if (itemID != 0)
		{
			Debug.LogError(string.Format("<color=#00EAFF>t_item</color>  not find f_ItemID:{0}", itemID));
		}

		return null;
	}

	/// <summary>
	/// 是否为觉醒服装
	/// </summary>
	/// <param name="itemID">物品id</param>
	/// <returns></returns>
	public bool IsClothAwakeSuit(uint itemID)
	{
		Item_t_item config = GetConfig(itemID);
		return config != null && config.f_Type2 == ClothAwakenType;
	}

	public List<Item_t_item> GetAssignmentList(ushort type)
	{
		// Reading configDic is what creates m_DicAssignment, so this check must stay first. A
		// known type returns the cached list itself, so edits made by callers change later
		// results. An unknown type gets a fresh empty list.
		if (configDic != null && m_DicAssignment.ContainsKey(type))
		{
			return m_DicAssignment[type];
		}

		return new List<Item_t_item>();
	}
	public static Config_t_item Singleton { get; private set; }

	public static void Init(){
        LoadFromBundle();
    }

    static void LoadFromBundle()
    {
        NormalAssetItem item = new NormalAssetItem("data/t_item.u");

        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_item;
            item.Release();
        });
    }
}
