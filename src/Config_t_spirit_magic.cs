/*
 * Defines the magic row and loads the magic table into Singleton, keyed by f_MagicID. Each row's
 * male and female produce rewards are parsed from their strings when configDic is first built.
 * ProduceItem_M and ProduceItem_F are therefore filled only after that first read.
 */
using System; using GameHelper = JallaRa.GameHelper;
using System.Collections.Generic;

using UnityEngine;
[Serializable]
public class Item_t_spirit_magic
{
    public GameHelper.RewardItem ProduceItem_M;//f_ProduceIDM
    public GameHelper.RewardItem ProduceItem_F;//f_ProduceIDF
    /// <summary>
    /// 精灵药副本唯一编号，编号只能上升
    /// </summary>
    public uint f_MagicID;
    /// <summary>
    /// 产出方式:1-性别方式|2-百分比
    /// </summary>
    public ushort f_ProduceType;
    /// <summary>
    /// 产出物品编号(男)
    /// </summary>
    public string f_ProduceIDM;
    /// <summary>
    /// 产出物品编号(女)性别混合也填这个
    /// </summary>
    public string f_ProduceIDF;
    /// <summary>
    /// 权值
    /// </summary>
    public uint f_WeightValue;
}
public class Config_t_spirit_magic : ScriptableObject
{
    public static Config_t_spirit_magic Singleton { get; private set; }
    private Dictionary<uint, Item_t_spirit_magic> m_configDic;

    public Dictionary<uint, Item_t_spirit_magic> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_spirit_magic>();
                foreach (var temp in Array)
                {
                    // A later row with the same f_MagicID replaces the earlier one in the
                    // dictionary.
                    m_configDic[temp.f_MagicID] = temp;
                    // Only the first reward of each string is kept. Each string must parse to at
                    // least one entry or the [0] index throws.
                    temp.ProduceItem_M = GameHelper.ParseRewards(temp.f_ProduceIDM)[0];//f_ProduceIDM
                    temp.ProduceItem_F = GameHelper.ParseRewards(temp.f_ProduceIDF)[0];//f_ProduceIDF
                }
            }
            return m_configDic;
        }
    }
    public Item_t_spirit_magic[] Array;


    public static void Init()
    {
        LoadFromBundle();
    }
    private static void LoadFromBundle()
    {
        var item = new Common.NormalAssetItem("data/t_spirit_magic.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_spirit_magic;
            item.Release();
        });
    }


    public Item_t_spirit_magic GetConfig(uint magicID)
    {
        if (configDic.ContainsKey(magicID))
        {
            return configDic[magicID];
        }
        // Unknown IDs return null without logging.
        return null;
    }
}
