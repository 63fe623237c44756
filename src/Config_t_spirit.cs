/*
 * Holds spirit rows and the table that links them. On first access, configDic maps each f_SpiritID
 * to its row. It then writes frontStarID on the row that each f_NextStarID points to, so star
 * chains can be walked both ways. Group queries scan Array in its stored order rather than the
 * dictionary. Each row also parses its male and female dress-up strings into dress ID arrays on
 * first read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common;
 
[Serializable]

public class Item_t_spirit
{
	public uint f_SpiritID ;
	public string f_SpiritName_old ;
	public string f_SpiritName {
get{ return Localization.Get(f_SpiritName_old);}
}
	public string f_SpiritResources ;
	public byte f_SpiritQuality ;
	public uint f_SpiritStar ;
	public uint f_SpiritLevel ;
	public uint f_Group ;
	/// <summary>
	/// configDic sets this to the f_SpiritID of the row whose f_NextStarID names this row; it stays
	/// unchanged when no row does.
	/// </summary>
	public uint frontStarID;
	public uint f_NextStarID ;
	public uint f_SpiritChipID ;
	public uint f_ConsumeNum ;
	public byte f_PortabilitySkills ;
	public byte f_GainSkill ;
	public string f_SkillType ;
	public string f_DressUpM ;
	public string f_DressUpF ;
	public uint f_RideItemID ;
	public uint f_MagicReduceTimes ;
	public uint f_MagicCritChance ;
	public uint f_EvolvedGold ;
	public uint f_SpiritCatchID ;
	public uint f_SpiritCatchDropID ;
	public float f_SpiritModeHeight ;
	public ushort f_EffectOfItemFrame ;
	public string f_GainPath ;
	public string f_HomeShowSpiritID ;
	public string f_BelongType ;
	public uint f_SpiritShowItem ;
	public uint f_SpiritClan ;
	public uint f_ShowYPot ;
	public uint f_ShowZPot ;
	uint[] clothArrayM = new uint[0];//SpiritID+DressIDArray
	uint[] clothArrayF = new uint[0];//SpiritID+DressIDArray
    	/// <summary>
    	/// Keeps the second number of each '|'-separated comma pair in f_DressUpM, so
    	/// "5,2001|5,2002" gives [2001, 2002]. The cache test is Length == 0, so a row with no
    	/// entries is split again on every read. If a pair lacks a second number or it is not a
    	/// uint, the error is logged and the loop stops, leaving that slot and all later ones as 0.
    	/// </summary>
    	public uint[] ClothArrayM
    	{
        	get
        	{
			if (clothArrayM.Length == 0) 
			{
				var array = f_DressUpM.Split (new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
				clothArrayM = new uint[array.Length];
				for (var i = 0; i < array.Length; i++) 
				{
					var str = array [i].Split (new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
					try 
					{
						clothArrayM [i] = uint.Parse (str [1]);
					} 
					catch (System.Exception ex) 
					{
						Debug.LogError ("精灵合体服饰配置错误:" + f_SpiritID + ", exception:" + ex.Message);
						break;
					}
				}
			}
            		return clothArrayM;
        	}
   	}
    	/// <summary>
    	/// Same parsing as ClothArrayM, applied to f_DressUpF.
    	/// </summary>
    	public uint[] ClothArrayF
    	{
        	get
        	{
			if (clothArrayF.Length == 0) 
			{
				var array = f_DressUpF.Split (new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
				clothArrayF = new uint[array.Length];
				for (var i = 0; i < array.Length; i++) 
				{
					var str = array [i].Split (new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
					try 
					{
						clothArrayF [i] = uint.Parse (str [1]);
					} 
					catch (System.Exception ex) 
					{
						Debug.LogError ("精灵合体服饰配置错误:" + f_SpiritID + ", exception:" + ex.Message);
						break;
					}
				}
			}
            		return clothArrayF;
        	}
    	}
}

public class Config_t_spirit : ScriptableObject
{
    Dictionary<uint, Item_t_spirit> m_configDic;

    /// <summary>
    /// The first pass maps each f_SpiritID to its row. The second pass sets frontStarID on each
    /// existing f_NextStarID target: with rows 1→2 and 2→3, row 2 gets 1 and row 3 gets 2. Both
    /// passes sit inside a loop over Array, so an empty Array leaves the dictionary empty.
    /// </summary>
    public Dictionary<uint, Item_t_spirit> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_spirit>();
                foreach (var item in Array)
                {
                    foreach (Item_t_spirit item1 in Array)
                    {
                        m_configDic[item1.f_SpiritID] = item1;
                    }
                    foreach (Item_t_spirit item1 in Array)
                    {
                        // Skips next-star IDs that have no row.
                        if (m_configDic.ContainsKey(item1.f_NextStarID))
                            m_configDic[item1.f_NextStarID].frontStarID = item1.f_SpiritID;
                    }
                }
            }
            return m_configDic;
        }
        
    }

    public Item_t_spirit GetConfigById(uint spiritId)
    {
        if (configDic.ContainsKey(spiritId))
        {
            return configDic[spiritId];
        }

        return null;
    }

    /// <summary>
    /// Returns every row that shares the given spirit's f_Group, in Array order and including that
    /// spirit; an unknown id yields an empty list.
    /// </summary>
    public List<Item_t_spirit> GetSameGroupSpiritDataById(uint id)
    {
        List<Item_t_spirit> tempSpiritDataList = new List<Item_t_spirit>();
        tempSpiritDataList.Clear();

        Item_t_spirit curData = GetConfigById(id);
        if (curData != null)
        {
            uint curGroup = curData.f_Group;
            for (int i = 0, depth = Array.Length; i < depth; ++i)
            {
                if (Array[i].f_Group == curGroup)
                {
                    tempSpiritDataList.Add(Array[i]);
                }
            }
        }
        return tempSpiritDataList;
    }

    /// <summary>
    /// Returns the spirit's 1-based position among its group's rows in Array order. With groups [5,
    /// 7, 5] for IDs [10, 11, 12], id 12 counts rows 10 and 12 and returns 2. An unknown id returns
    /// 0.
    /// </summary>
    public byte GetGroupIndexById(uint id)
    {
        byte groupIndex = 0;
        Item_t_spirit curData = GetConfigById(id);
        if (curData != null)
        {
            uint curGroup = curData.f_Group;
            for (int i = 0, depth = Array.Length; i < depth; ++i)
            {
                if (Array[i].f_Group == curGroup)
                {
                    groupIndex++;
                }
                if (Array[i].f_SpiritID == id)
                {
                    return groupIndex;
                }
            }
        }
        return groupIndex;
    }
    
	public Item_t_spirit[] Array = null;
    public static Config_t_spirit Singleton { get; private set; }
    public static void Init()
    {
        LoadFromBundle();
    }

    static void LoadFromBundle()
    {
        var bundle = new NormalAssetItem("data/t_spirit.u");
        bundle.Load(() =>
        {
            Singleton = bundle.AssetObj as Config_t_spirit;
            bundle.Release();
        });
    }
}
