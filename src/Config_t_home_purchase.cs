/*
 * Loads the home purchase table and builds the shop list for an item type. GetSelectPruchhase
 * keeps rows with f_Show equal to 1 whose type matches, with EHomeItemType_All matching any type,
 * and whose sale window includes the current local time. It then orders the kept rows by f_First,
 * ascending.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;

public class Config_t_home_purchase : ScriptableObject 
{
	private Dictionary<UInt32, Item_t_home_purchase> m_configDic = null;
	public Dictionary<UInt32, Item_t_home_purchase> configDic
	{
		get
		{
			if (m_configDic == null)
			{
				m_configDic = new Dictionary<UInt32, Item_t_home_purchase>();

				Item_t_home_purchase[] items = Array;
				for (int i = 0, imax = items.Length; i < imax; ++i)
				{
					m_configDic.Add(items[i].f_ItemID, items[i]);
				}
			}

			return m_configDic;
		}
	}

    public Item_t_home_purchase GetConfig(uint itemId)
    {
        if(!configDic.ContainsKey(itemId))
        {
            return null;
        }

        return configDic[itemId];
    }

    public List<Item_t_home_purchase> GetSelectPruchhase(JallaRa.EHomeItemType type)
    {
        List<Item_t_home_purchase> tempList = new List<Item_t_home_purchase>();
        foreach (var var in this.configDic)
        {
            // An empty f_UpTime or f_DownTime leaves that side of the window open, and both bounds
            // are inclusive. A non-empty string that Convert.ToDateTime cannot parse under the
            // current culture throws FormatException even for hidden rows, because parsing runs
            // before the f_Show check.
            bool isTimeBegin = string.IsNullOrEmpty(var.Value.f_UpTime) || (Convert.ToDateTime(var.Value.f_UpTime) <= DateTime.Now);
            bool isTimeEnd = string.IsNullOrEmpty(var.Value.f_DownTime) || (Convert.ToDateTime(var.Value.f_DownTime) >= DateTime.Now);
            if (var.Value.f_Show == 1)
            {
                if (type == EHomeItemType.EHomeItemType_All || type == (EHomeItemType)var.Value.f_ItemType)
                {
                    if (isTimeBegin && isTimeEnd)
                    {
                        tempList.Add(var.Value);
                    }
                }
            }
        }

        // List.Sort is unstable, so rows with equal f_First come out in no fixed order.
        tempList.Sort(delegate (Item_t_home_purchase s1, Item_t_home_purchase s2)
        {
            return s1.f_First.CompareTo(s2.f_First);
        });

        return tempList;
    }

	public Item_t_home_purchase[] Array;

	public static Config_t_home_purchase Singleton { get; private set; }
	
	public static void Init()
	{
        LoadFromBundle();
	}

	static private void LoadFromBundle()
	{
		var loadItem = new Common.NormalAssetItem("data/t_home_purchase.u");
		loadItem.Load(delegate {
			Singleton = loadItem.AssetObj as Config_t_home_purchase;
			loadItem.Release();
		});
    }
}
