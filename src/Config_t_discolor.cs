/*Client Config*/
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One channel entry of a dye row: materialId is the zero-based position in the row's material
/// list, and channelId is zero-based as well.
/// </summary>
public class DiscolorChannelData
{
	//! 染色材质
    public int materialId;
	//! 通道 
    public int channelId;
}

[System.Serializable]
public class Item_t_discolor {
	//! 染色消耗物品
    public uint consumeItemId;
	//! 染色消耗数量
    public int consumeItemCount;

    /// <summary>
    /// ParseData rebuilds both lists, and each getter below calls it, so every read replaces them
    /// with fresh lists.
    /// </summary>
    private List<DiscolorChannelData> channelData;

    private List<string> listMaterials;

	//! 染色id 
	public uint f_ID;
	//! 染色材质名字 
	public string f_MaterialName;
	//! 染色装置材质通道 
	public string f_Channel;
	//! 性别限制 
	public uint f_Sex;
	//! 染色消耗 
	public string f_DyeingConsume;


    public List<DiscolorChannelData> ChannelData
    {
        get
        {
            ParseData();

            return channelData;
        }
    }

    public List<string> ListMaterials
    {
        get
        {
            ParseData();
            return listMaterials;
        }
    }

    /// <summary>
    /// Splits f_MaterialName and f_Channel on '|' in parallel, so f_Channel needs at least as many
    /// groups as there are material names or the indexing throws. Each group is a comma list of
    /// one-based channel numbers, stored zero-based. Example: "a|b" with "1,2|3" gives materials
    /// [a, b] and channels (0,0), (0,1), (1,2). Channel entries that are not numbers are skipped.
    /// </summary>
    public void ParseData()
    {
        channelData = new List<DiscolorChannelData>();
        listMaterials = new List<string>();

        var cs1 = f_MaterialName.Split('|');
        var cs2 = f_Channel.Split('|');
        for (int i = 0;i<cs1.Length;i++)
        {
            listMaterials.Add(cs1[i]);
            var cc = cs2[i].Split(',');
            for (int j = 0; j < cc.Length;j++)
            {
                int channelId = 0;
                if (int.TryParse(cc[j],out channelId))
                {
                    channelData.Add(new DiscolorChannelData() {
                        materialId = i,
                        channelId = channelId - 1
                    });
                }
            }
        }

        // f_DyeingConsume is read as "itemId,count"; a missing second part or a non-numeric value
        // makes Parse throw.
        string[] csConsume = f_DyeingConsume.Split(',');
        consumeItemId = uint.Parse(csConsume[0]);
        consumeItemCount = int.Parse(csConsume[1]);
    }
} //Item_t_discolor

public class Config_t_discolor : ScriptableObject {
    private Dictionary<uint, Item_t_discolor> m_configDic;

    public Dictionary<uint, Item_t_discolor> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_discolor>();
                foreach (Item_t_discolor item in Array)
                {
                    // Parsing while the dictionary is built fills consumeItemId and
                    // consumeItemCount for every row before any lookup returns it.
                    item.ParseData();
                    m_configDic[item.f_ID] = item;
                }
            }
            return m_configDic;
        }
    }

    public Item_t_discolor GetConfig(uint key)
    {
        if (configDic.ContainsKey(key))
        {
            return configDic[key];
        }
        return null;
    }

    /// <summary>
    /// Builds a new list on every read rather than caching one.
    /// </summary>
    public List<Item_t_discolor> AllDiscolor
    {
        get
        {
            List<Item_t_discolor> list = new List<Item_t_discolor>();
            foreach (var pair in configDic)
            {
                list.Add(pair.Value);
            }
            return list;
        }
    }

    public Item_t_discolor[] Array;

    public static Config_t_discolor Singleton { get; private set; }

    public static void Init()
    {
        LoadFromBundle();
    }

    private static void LoadFromBundle()
    {
        Common.NormalAssetItem item = new Common.NormalAssetItem("data/t_discolor.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_discolor;
            item.Release();
        });
    }
} //Config_t_discolor
