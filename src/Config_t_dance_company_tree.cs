/*
 * Defines the dance company tree row and loads its table into Singleton, keyed by f_TreeLevel.
 * Building configDic also parses each row's f_DivinationItem string through
 * GameHelper.ParseRewards into DivinationItem. Code must therefore read configDic, directly or
 * through GetConfig, before DivinationItem holds a value.
 */
using System; using GameHelper = JallaRa.GameHelper;
using System.Collections.Generic;
using Common;
using UnityEngine;

/// <summary>
/// One serialized row of the tree table. The f_ fields come from the asset data, and DivinationItem
/// is derived from f_DivinationItem.
/// </summary>
[Serializable]
public class Item_t_dance_company_tree
{
    public uint f_TreeLevel;
    public uint f_CultureValue;
    public string f_DivinationItem;
    public uint f_DivinationDropM;
    public uint f_DivinationDropF;

    /// <summary>
    /// This field is left unset until configDic first runs its build loop.
    /// </summary>
    public GameHelper.RewardItem DivinationItem;
}

public class Config_t_dance_company_tree : ScriptableObject
{
    public static Config_t_dance_company_tree Singleton { get; private set; }

    private Dictionary<uint, Item_t_dance_company_tree> m_configDic;
    public Item_t_dance_company_tree[] Array;

    public Dictionary<uint, Item_t_dance_company_tree> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_dance_company_tree>();
                foreach (Item_t_dance_company_tree t in Array)
                {
                    m_configDic[t.f_TreeLevel] = t;

                    // Only the first reward parsed from f_DivinationItem is kept; any further
                    // rewards in the string are dropped.
                    t.DivinationItem = GameHelper.ParseRewards(t.f_DivinationItem)[0];
                }
            }

            return m_configDic;
        }
    }

    public Item_t_dance_company_tree GetConfig(uint level)
    {
        return configDic.ContainsKey(level) ? configDic[level] : null;
    }

    public static void Init()
    {
        LoadFromBundle();
    }

    private static void LoadFromBundle()
    {
        NormalAssetItem item = new NormalAssetItem("data/t_dance_company_tree.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_dance_company_tree;
            item.Release();
        });
    }
}
