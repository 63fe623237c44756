/*
 * Holds the pray table keyed by f_PreyID and selects the rows that are currently active.
 * GetCurThems filters every row by IsInUpTime and orders the result with PrayConfigComparer.
 * ChangePrayItemsByid passes one row the player's sex and the flower list from ClientActivity to
 * build its PrayItem list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network.Utility;
using ClientData;
using Modules.UI;
using Common;


public class Config_t_pray : ScriptableObject
{


	private static Config_t_pray instance;
	public static Config_t_pray Singleton { get { return instance; } private set { instance = value; } }
	Dictionary<uint, Item_t_pray> m_configDic;
	public Item_t_pray[] Array;
	public Dictionary<uint, Item_t_pray> configDic
	{
		get
		{
			if(null == m_configDic)
			{
				m_configDic = new Dictionary<uint, Item_t_pray>();
				for(int i = 0; i < Array.Length; ++i)
				{
					Item_t_pray element = Array[i];
					m_configDic[element.f_PreyID] = element;
				}
			}
			return m_configDic;
		}
	}
	public Item_t_pray GetConfig(uint key)
	{
		if(configDic.ContainsKey(key))
		{
			return configDic[key];
		}
		return null;
	}

	public List<Item_t_pray> GetCurThems()
	{
		// A fresh list is built on every call, so callers may sort or edit it without touching the
		// cached dictionary.
		List<Item_t_pray> list = new List<Item_t_pray>();

		foreach (var item in configDic)
        {
			if(item.Value.IsInUpTime())
			{
				list.Add(item.Value);
			}
        }
		PrayConfigComparer myComparerInstance = new PrayConfigComparer();
		list.Sort(myComparerInstance);

		return list;
	}

	public List<PrayItem> ChangePrayItemsByid(Sex_Type sex,uint key)
	{
		// The flower list is read before the key check, so ClientActivity.Singleton must exist
		// even when the key is unknown and null is returned.
		byte[] flowerList = ClientActivity.Singleton.FlowerList;
		if (configDic.ContainsKey(key))
		{
			return configDic[key].ChangePrayItem(sex, flowerList);
		}
		return null;
	}

	public static void Init()
	{
		LoadFromBundle();
	}

	private static void LoadFromBundle()
	{
		NormalAssetItem item = new NormalAssetItem("data/t_pray.u");
		item.Load(() =>
		{
			Singleton = item.AssetObj as Config_t_pray;
			item.Release();
		});
	}
}
