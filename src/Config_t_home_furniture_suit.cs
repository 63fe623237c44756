/*
 * Maps furniture suit rows by f_SuitID and turns a suit's furniture list into ordered, filtered id
 * lists. GetListItems splits the suit's ids into four groups using the owned counts and each
 * furniture row from Config_t_home_furniture. It sorts the groups according to the sort mode, then
 * joins the groups the filter allows in a fixed order. Singleton is usable only after the load
 * started by Init has completed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Config_t_home_furniture_suit : ScriptableObject 
{
	private Dictionary<UInt32, Item_t_home_furniture_suit> m_configDic = null;
	public Dictionary<UInt32, Item_t_home_furniture_suit> configDic
	{
		get
		{
			// Add throws ArgumentException if two rows share an f_SuitID, so suit ids must be
			// unique in the asset.
			if (m_configDic == null)
			{
				m_configDic = new Dictionary<UInt32, Item_t_home_furniture_suit>();

				Item_t_home_furniture_suit[] items = Array;
				for (int i = 0, imax = items.Length; i < imax; ++i)
				{
					configDic.Add(items[i].f_SuitID, items[i]);
				}
			}

			return m_configDic;
		}
	}

    public List<uint> GetListTitles()
    {
        return new List<uint>(configDic.Keys);
    }
    private byte m_OldLevel = 0;
    public void ClearData()
    {
        m_OldLevel = 0;
    }
    public Item_t_home_furniture_suit GetFurnitureSuit(uint itemId)
    {
        if(configDic.ContainsKey(itemId))
        { return configDic[itemId]; }

        return null;
    }

    /// <summary>
    /// f_FurnitureList holds pipe-separated ids, e.g. "11|12|13" gives [11, 12, 13]. An unknown
    /// suit gives an empty list, while an empty or non-numeric entry makes uint.Parse throw.
    /// </summary>
    public List<uint> GetListItem(uint titleId)
    {
        List<uint> ret = new List<uint>();
        if(configDic.ContainsKey(titleId))
        {
            string[] temp = configDic[titleId].f_FurnitureList.Split('|');
            for(int i=0,max=temp.Length;i<max;++i)
            {
                ret.Add(uint.Parse(temp[i]));
            }
        }
        return ret;
    }

    /// <summary>
    /// Every furniture id must have a row in Config_t_home_furniture, and counts must be non-null.
    /// level is compared with each row's f_HomeLevelOfUnlock.
    /// </summary>
    public List<uint> GetListItems(uint titleId,Room.FurnitureFilter filter,Room.FurnitureSort sort,Dictionary<uint,int> counts,byte level)
    {
        List<uint> temp = GetListItem(titleId);
        List<uint> useinside = new List<uint>();
        List<uint> buyinside = new List<uint>();
        List<uint> unbuy = new List<uint>();
        List<uint> noMoney = new List<uint>();

        Item_t_home_furniture info = null;
        bool isLocklevel = false;

        for (int i=0,max=temp.Count;i<max;++i)
        {
            info = Config_t_home_furniture.Singleton.GetFurnitureInfo(temp[i]);
            // An item counts as locked when its unlock level is above the given level; e.g. level
            // 3 with f_HomeLevelOfUnlock 5 is locked.
            isLocklevel = info.f_HomeLevelOfUnlock > level;

            // Ownership is checked first, so an owned item goes to the first group even when its
            // level is locked.
            if(counts.ContainsKey(temp[i]) && counts[temp[i]] > 0)
            {
                // 已拥有可用的 排最前
                useinside.Add(temp[i]);
                continue;
            }

            if(!isLocklevel && info.f_Buytimes == 1)
            {
                // 未拥有才能购买 再次排
                buyinside.Add(temp[i]);

                continue;
            }

            if(!isLocklevel && info.f_Buytimes == 0)
            {
                // 不可购买但是可以用的 放第三
                unbuy.Add(temp[i]);
                continue;
            }

            // 最后是:不可用 不可购买 等级不够 没解锁的
            noMoney.Add(temp[i]);

        }

        switch (sort)
        {
            case Room.FurnitureSort.Default:
                // Default reorders only the last group, highest unlock level first, and the other
                // groups keep their listed order. Sort values outside these three cases leave
                // every group unsorted.
                noMoney.Sort(delegate (uint s1, uint s2)
                {
                    Item_t_home_furniture info1 = Config_t_home_furniture.Singleton.GetFurnitureInfo(s1);
                    Item_t_home_furniture info2 = Config_t_home_furniture.Singleton.GetFurnitureInfo(s2);
                    return info2.f_HomeLevelOfUnlock.CompareTo(info1.f_HomeLevelOfUnlock);
                });
                break;
            case Room.FurnitureSort.Down:
                useinside = Config_t_home_furniture.Singleton.SortByMagnificenceDown(useinside);
                buyinside= Config_t_home_furniture.Singleton.SortByMagnificenceDown(buyinside);
                unbuy= Config_t_home_furniture.Singleton.SortByMagnificenceDown(unbuy);
                noMoney= Config_t_home_furniture.Singleton.SortByMagnificenceDown(noMoney);
                break;
            case Room.FurnitureSort.Up:
                useinside = Config_t_home_furniture.Singleton.SortByMagnificenceUp(useinside);
                buyinside = Config_t_home_furniture.Singleton.SortByMagnificenceUp(buyinside);
                unbuy = Config_t_home_furniture.Singleton.SortByMagnificenceUp(unbuy);
                noMoney = Config_t_home_furniture.Singleton.SortByMagnificenceUp(noMoney);

                break;
        }


        bool canuse = (filter & Room.FurnitureFilter.CanUse) != 0;
        bool canbuy = (filter & Room.FurnitureFilter.CanBuy) != 0;
        bool cannotbuy = (filter & Room.FurnitureFilter.CanNotBuy) != 0;
        bool unlock = (filter & Room.FurnitureFilter.Unlock) != 0;
        // The list from GetListItem is reused as the result. Groups are appended in the order
        // owned, buyable, unbuyable, locked, each only if its filter flag is set; e.g.
        // CanUse|Unlock returns the owned ids, then the locked ones.
        temp.Clear();
        
        if(canuse)temp.AddRange(useinside);
        if(canbuy)temp.AddRange(buyinside);
        if (cannotbuy) temp.AddRange(unbuy);
        if(unlock)temp.AddRange(noMoney);

        return temp;
    }


    public Item_t_home_furniture_suit[] Array;

	public static Config_t_home_furniture_suit Singleton { get; private set; }
	
	public static void Init()
	{
        LoadFromBundle();
	}

	static private void LoadFromBundle()
	{
		var loadItem = new Common.NormalAssetItem("data/t_home_furniture_suit.u");
		loadItem.Load(delegate {
			Singleton = loadItem.AssetObj as Config_t_home_furniture_suit;
			loadItem.Release();
		});
    }
}
