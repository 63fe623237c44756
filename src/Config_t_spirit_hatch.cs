/*
 * Defines the hatch row and loads the hatch table into Singleton, keyed by f_HatchID. Building
 * configDic also fills each row's ProduceItem_M and ProduceItem_F from its reward strings. Those
 * fields are therefore set only after configDic has been read at least once.
 */
using System; using GameHelper = JallaRa.GameHelper;
using System.Collections.Generic;

using UnityEngine;
[Serializable]
public class Item_t_spirit_hatch
{
    /// <summary>
    /// Filled from f_ProduceIDM when configDic is first built.
    /// </summary>
    public GameHelper.RewardItem ProduceItem_M;//f_ProduceIDM
    public GameHelper.RewardItem ProduceItem_F;//f_ProduceIDF

    public uint f_HatchID;

    public uint f_HatchPoolID;

    public ushort f_ProduceType;

    public ushort f_SpiritEgg;

    public string f_ProduceIDM;

    public string f_ProduceIDF;

    public uint f_WeightValue;

}
public class Config_t_spirit_hatch : ScriptableObject
{
    public static Config_t_spirit_hatch Singleton { get; private set; }
    private Dictionary<uint, Item_t_spirit_hatch> m_configDic;

    public Dictionary<uint, Item_t_spirit_hatch> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_spirit_hatch>();
                foreach (var temp in Array)
                {
                    // A later row with the same f_HatchID replaces the earlier one in the
                    // dictionary.
                    m_configDic[temp.f_HatchID] = temp;
                    // Only the first parsed reward of each string is kept, and the [0] index needs
                    // the parse to yield at least one entry.
                    temp.ProduceItem_F = GameHelper.ParseRewards(temp.f_ProduceIDF)[0];//f_ProduceIDF
                    temp.ProduceItem_M = GameHelper.ParseRewards(temp.f_ProduceIDM)[0];//f_ProduceIDM
                }
            }
            return m_configDic;
        }
    }
    public Item_t_spirit_hatch[] Array;


    public static void Init()
    {
        LoadFromBundle();
    }
    private static void LoadFromBundle()
    {
        var item = new Common.NormalAssetItem("data/t_spirit_hatch.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_spirit_hatch;
            item.Release();
        });
    }


    public Item_t_spirit_hatch GetConfig(uint hatchID)
    {
        if (configDic.ContainsKey(hatchID))
        {
            return configDic[hatchID];
        }
        // Unknown IDs return null without logging.
        return null;
    }
}
