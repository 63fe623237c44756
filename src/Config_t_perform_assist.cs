using System;
using System.Collections.Generic;
using Common;
using UnityEngine;

/// <summary>
/// Starlight-theatre assist bonuses, keyed by the assisting role type.
/// </summary>
public class Config_t_perform_assist : ScriptableObject
{
	private static Config_t_perform_assist instance;
	public static Config_t_perform_assist Singleton { get { return instance; } private set { instance = value; } }

	[NonSerialized]
	Dictionary<byte, Item_t_perform_assist> m_configDic;
	public Item_t_perform_assist[] Array;

	/// <summary>
	/// Built once from Array on first use; a later row with the same f_RoleType replaces an earlier one.
	/// </summary>
	public Dictionary<byte, Item_t_perform_assist> configDic
	{
		get
		{
			if (null == m_configDic)
			{
				m_configDic = new Dictionary<byte, Item_t_perform_assist>();
				if (Array != null)
				{
					for (int i = 0; i < Array.Length; ++i)
					{
						Item_t_perform_assist element = Array[i];
						m_configDic[element.f_RoleType] = element;
					}
				}
			}
			return m_configDic;
		}
	}

	public Item_t_perform_assist GetConfig(byte key)
	{
		Item_t_perform_assist item;
		if (configDic.TryGetValue(key, out item))
		{
			return item;
		}
		return null;
	}

	/// <summary>
	/// The score bonus row of an assisting role type, or null.
	/// </summary>
	public Item_t_perform_assist GetByRoleType(int roleType)
	{
		return GetConfig((byte)roleType);
	}

	public static void Init()
	{
		LoadFromBundle();
	}

	private static void LoadFromBundle()
	{
		NormalAssetItem item = new NormalAssetItem("data/t_perform_assist.u");
		// Singleton is assigned inside the load callback, and the asset item is released once its
		// object has been taken.
		item.Load(() =>
		{
			Singleton = item.AssetObj as Config_t_perform_assist;
			item.Release();
		});
	}
}
