/*
 * Holds the head-frame table loaded from an asset bundle and offers lookup by f_HeadframeID plus a
 * flat list of all rows. Both are built lazily from Array on first use, the list from the
 * dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
 
//头像框表
public class Config_t_Headframe : ScriptableObject
{
	private Dictionary<uint, Item_t_Headframe> m_configDic;
	[NonSerialized]
	private List<Item_t_Headframe> m_HeadframeList;
	public Item_t_Headframe[] Array;

	public Dictionary<uint, Item_t_Headframe> configDic
	{
	   get
	   {
	     if (m_configDic == null)
	     {
		    m_configDic = new Dictionary<uint, Item_t_Headframe>();
		    foreach(var item in Array)
		    {
		        // Rows sharing an f_HeadframeID overwrite earlier ones, so the last row wins.
		        m_configDic[item.f_HeadframeID] = item;
		    }
	     }
	     return m_configDic;
	   }
	}
	public List<Item_t_Headframe> HeadFrameList
	{
		get
		{
			if (m_HeadframeList == null)
			{
				m_HeadframeList = new List<Item_t_Headframe>();
                // Reads through configDic, so a duplicated ID appears only once in the list.
                foreach (var item in configDic)
                {
                    m_HeadframeList.Add(item.Value);
                }
			    return m_HeadframeList;
			}
			return m_HeadframeList;
		}
	}
	
	public Item_t_Headframe GetConfig(uint itemId)
	{
	  return configDic.ContainsKey(itemId) ? configDic[itemId] : null;
	}
		
	//--------------
	public static Config_t_Headframe Singleton { get; private set; } 
	
	public static void Init()
	{
		LoadFromBundle();
	}

	private static void LoadFromBundle()
	{
		Common.NormalAssetItem asset = new Common.NormalAssetItem("data/t_Headframe.u");
		// Singleton stays unset until Load runs this callback, and the as cast leaves it null if
		// the loaded object is another type.
		asset.Load(() => { Singleton = asset.AssetObj as Config_t_Headframe; asset.Release(); });
	}
}
