using System;
using System.Collections.Generic;
using Common;
using UnityEngine;

/// <summary>
/// Party-island greeting lines, keyed by f_OrderId and grouped by f_MsgType (PartyislandStateBeg).
/// </summary>
public class Config_t_partyisland_state_beg : ScriptableObject
{
	private static Config_t_partyisland_state_beg instance;
	public static Config_t_partyisland_state_beg Singleton { get { return instance; } private set { instance = value; } }

	[NonSerialized]
	Dictionary<uint, Item_t_partyisland_state_beg> m_configDic;
	public Item_t_partyisland_state_beg[] Array;

	/// <summary>
	/// Built once from Array on first use; a later row with the same f_OrderId replaces an earlier one.
	/// </summary>
	public Dictionary<uint, Item_t_partyisland_state_beg> configDic
	{
		get
		{
			if (null == m_configDic)
			{
				m_configDic = new Dictionary<uint, Item_t_partyisland_state_beg>();
				if (Array != null)
				{
					for (int i = 0; i < Array.Length; ++i)
					{
						Item_t_partyisland_state_beg element = Array[i];
						m_configDic[element.f_OrderId] = element;
					}
				}
			}
			return m_configDic;
		}
	}

	public Item_t_partyisland_state_beg GetConfig(uint key)
	{
		Item_t_partyisland_state_beg item;
		if (configDic.TryGetValue(key, out item))
		{
			return item;
		}
		return null;
	}

	public Item_t_partyisland_state_beg GetConfigById(uint orderId)
	{
		return GetConfig(orderId);
	}

	/// <summary>
	/// The row of that message type with that order id, or null.
	/// </summary>
	public Item_t_partyisland_state_beg GetConfig(PartyislandStateBeg type, uint orderId)
	{
		Item_t_partyisland_state_beg item = GetConfig(orderId);
		if (item != null && item.f_MsgType == (uint)type)
		{
			return item;
		}
		return null;
	}

	/// <summary>
	/// A random row of that message type, or null when the type has none.
	/// </summary>
	public Item_t_partyisland_state_beg GetRandomPartyStateBeg(PartyislandStateBeg type)
	{
		List<Item_t_partyisland_state_beg> list = new List<Item_t_partyisland_state_beg>();
		foreach (Item_t_partyisland_state_beg item in configDic.Values)
		{
			if (item.f_MsgType == (uint)type)
			{
				list.Add(item);
			}
		}
		if (list.Count == 0)
		{
			return null;
		}
		return list[UnityEngine.Random.Range(0, list.Count)];
	}

	/// <summary>
	/// The order id of a random row of that message type; 0 when the type has none.
	/// </summary>
	public byte RandomId(PartyislandStateBeg type)
	{
		Item_t_partyisland_state_beg item = GetRandomPartyStateBeg(type);
		return item == null ? (byte)0 : (byte)item.f_OrderId;
	}

	public static void Init()
	{
		LoadFromBundle();
	}

	private static void LoadFromBundle()
	{
		NormalAssetItem item = new NormalAssetItem("data/t_partyisland_state_beg.u");
		// Singleton is assigned inside the load callback, and the asset item is released once its
		// object has been taken.
		item.Load(() =>
		{
			Singleton = item.AssetObj as Config_t_partyisland_state_beg;
			item.Release();
		});
	}
}
