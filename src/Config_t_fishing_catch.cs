using Common;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Table of fishing spots keyed by scene ID. Later rows with the same scene ID overwrite earlier
/// ones in configDic.
/// </summary>
public class Config_t_fishing_catch : ScriptableObject
{
	private Dictionary<uint, Item_t_fishing_catch> m_configDic;

	public Dictionary<uint, Item_t_fishing_catch> configDic
	{
		get
		{
			if (m_configDic == null)
			{
				m_configDic = new Dictionary<uint, Item_t_fishing_catch>();
				Item_t_fishing_catch[] array = Array;
				foreach (Item_t_fishing_catch item_t_fishing_catch in array)
				{
					m_configDic[item_t_fishing_catch.f_SceneID] = item_t_fishing_catch;
				}
			}
			return m_configDic;
		}
	}

	[System.NonSerialized]private List<Item_t_fishing_catch> m_AllFishingCatch;
	public List<Item_t_fishing_catch> AllFishingCatch
	{
		get
		{
			if(m_AllFishingCatch == null)
			{
				m_AllFishingCatch = new List<Item_t_fishing_catch>();
				foreach(var kv in configDic)
				{
					m_AllFishingCatch.Add(kv.Value);
				}
			}
			return m_AllFishingCatch;
		}
	}

	// 获取指定场景的可钓的所有鱼的ID
	[SerializeField] List<uint> m_FishingCatch;
	/// <summary>
	/// Returns one shared list that is cleared on every call, so callers must copy it before
	/// calling again. With the activity flag set, activity fish come before the normal ones. An
	/// empty activity field is skipped; otherwise an empty or non-numeric segment in either field
	/// makes uint.Parse throw.
	/// </summary>
	public List<uint> GetFishingCatchBySceneID(uint sceneID, bool isOpenActivity = false)
	{
		if (m_FishingCatch == null)
		{
			m_FishingCatch = new List<uint>();
		}
		m_FishingCatch.Clear();
		for (int i = 0; i < AllFishingCatch.Count; ++i)
		{
			if(AllFishingCatch[i].f_SceneID == sceneID)
			{
				// 这里说明场景ID查找到了
				if (isOpenActivity && !string.IsNullOrEmpty(AllFishingCatch[i].f_Extra_Catch_Activity))
				{
					string[] activityFishIDs = AllFishingCatch[i].f_Extra_Catch_Activity.Split('|');
					for (int j = 0; j < activityFishIDs.Length; ++j)
					{
						m_FishingCatch.Add(uint.Parse(activityFishIDs[j]));
					}
				}
				string[] normalFishIDs = AllFishingCatch[i].f_Catch_Normal.Split('|');
				for (int j = 0; j < normalFishIDs.Length; ++j)
				{
					m_FishingCatch.Add(uint.Parse(normalFishIDs[j]));
				}
				// Only the first row for the scene is used.
				break;
			}
		}
		return m_FishingCatch;
	}
	public Item_t_fishing_catch[] Array;

	public static Config_t_fishing_catch Singleton { get; private set; }

	public static void Init()
	{
		LoadFromBundle();
	}

	private static void LoadFromBundle()
	{
		var config = new NormalAssetItem("data/t_fishing_catch.u");
		config.Load(() =>
		{
			Singleton = config.AssetObj as Config_t_fishing_catch;
			config.Release();
		});
	}
}
