/*
 * Holds the recharge table loaded from an asset bundle and looks rows up by f_ID through a
 * dictionary built lazily from Array. Init only starts the asynchronous load, and Singleton stays
 * null until the load callback has run, so lookups must wait for it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common;


public class Config_t_Recharge : ScriptableObject
{


	private static Config_t_Recharge instance;
	public static Config_t_Recharge Singleton { get { return instance; } private set { instance = value; } }
	Dictionary<uint, Item_t_Recharge> m_configDic;
	public Item_t_Recharge[] Array;
	public Dictionary<uint, Item_t_Recharge> configDic
	{
		get
		{
			// Built once on first access and cached, so later changes to Array are not seen; a
			// repeated f_ID keeps the last row.
			if(null == m_configDic)
			{
				m_configDic = new Dictionary<uint, Item_t_Recharge>();
				for(int i = 0; i < Array.Length; ++i)
				{
					Item_t_Recharge element = Array[i];
					m_configDic[element.f_ID] = element;
				}
			}
			return m_configDic;
		}
	}

	public Item_t_Recharge GetConfig(uint RechargeID)
	{
		if (configDic.ContainsKey(RechargeID))
		{
			return configDic[RechargeID];
		}
		// An unknown id is logged as an error and yields null, so callers must check the result.
		Debug.LogError(string.Format("<color=#00EAFF>t_Recharge</color>  not find f_ID:{0}", RechargeID));
		return null;
	}

	public static void Init()
	{
		LoadFromBundle();
	}

	private static void LoadFromBundle()
	{
		NormalAssetItem item = new NormalAssetItem("data/t_Recharge.u");
		item.Load(() =>
		{
			Singleton = item.AssetObj as Config_t_Recharge;
			item.Release();
		});
	}
}
