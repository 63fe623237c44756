using System; using GameHelper = JallaRa.GameHelper;
using System.Collections.Generic;
using Common;
using UnityEngine;

/// <summary>
/// Party-island link (match) game settings, keyed by f_GameID.
/// </summary>
public class Config_t_partyisland_gamelink : ScriptableObject
{
	private static Config_t_partyisland_gamelink instance;
	public static Config_t_partyisland_gamelink Singleton { get { return instance; } private set { instance = value; } }

	[NonSerialized]
	Dictionary<uint, Item_t_partyisland_gamelink> m_configDic;
	public Item_t_partyisland_gamelink[] Array;

	/// <summary>
	/// Built once from Array on first use; a later row with the same f_GameID replaces an earlier one.
	/// </summary>
	public Dictionary<uint, Item_t_partyisland_gamelink> configDic
	{
		get
		{
			if (null == m_configDic)
			{
				m_configDic = new Dictionary<uint, Item_t_partyisland_gamelink>();
				if (Array != null)
				{
					for (int i = 0; i < Array.Length; ++i)
					{
						Item_t_partyisland_gamelink element = Array[i];
						m_configDic[element.f_GameID] = element;
					}
				}
			}
			return m_configDic;
		}
	}

	public Item_t_partyisland_gamelink GetConfig(uint key)
	{
		Item_t_partyisland_gamelink item;
		if (configDic.TryGetValue(key, out item))
		{
			return item;
		}
		return null;
	}

	/// <summary>
	/// The icon sprite names of a link game ('|'-separated in f_GameIcons); empty for an unknown game.
	/// </summary>
	public List<string> GetGameIconsName(uint gameId)
	{
		List<string> list = new List<string>();
		Item_t_partyisland_gamelink item = GetConfig(gameId);
		if (item != null && !string.IsNullOrEmpty(item.f_GameIcons))
		{
			list.AddRange(item.f_GameIcons.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries));
		}
		return list;
	}

	/// <summary>
	/// The play time of a link game in seconds; 0 for an unknown game.
	/// </summary>
	public uint GetGameTime(uint gameId)
	{
		Item_t_partyisland_gamelink item = GetConfig(gameId);
		return item == null ? 0u : item.f_GameTime;
	}

	/// <summary>
	/// What one tip costs ("itemId,count" in f_TipsPrice); null when none is set.
	/// </summary>
	public ClientData.ClientItemData GetPriceOfTips(uint gameId)
	{
		Item_t_partyisland_gamelink item = GetConfig(gameId);
		if (item == null)
		{
			return null;
		}
		List<ClientData.ClientItemData> list = JallaRa.GameHelper.ParseItemList(item.f_TipsPrice, true);
		return list.Count > 0 ? list[0] : null;
	}

	/// <summary>
	/// How many tips one game allows; 0 for an unknown game.
	/// </summary>
	public uint GetlimitTimes(uint gameId)
	{
		Item_t_partyisland_gamelink item = GetConfig(gameId);
		return item == null ? 0u : item.f_LimitTimes;
	}

	public static void Init()
	{
		LoadFromBundle();
	}

	private static void LoadFromBundle()
	{
		NormalAssetItem item = new NormalAssetItem("data/t_partyisland_gamelink.u");
		// Singleton is assigned inside the load callback, and the asset item is released once its
		// object has been taken.
		item.Load(() =>
		{
			Singleton = item.AssetObj as Config_t_partyisland_gamelink;
			item.Release();
		});
	}
}
