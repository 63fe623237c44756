/*Client Config*/
using ClientData;
using GameHelper = JallaRa.GameHelper; using static JallaRa.GameHelper;
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Item_t_drop {
    //! 掉落id
    public uint f_DropId;
    //! 掉落表名库
    public string f_Name_old;
    //! 掉落类型
    public uint f_DropType;
    //! 随机掉落个数
    public string f_DropNum;
    //! 随机掉落权重
    public string f_DropWeight;
    //! 掉落包编号，掉落数量1，2，3..
    public string f_ItemId;
    //! 掉落概率权重
    public string f_RewardWeight;
    //! 性别
    public uint f_Gender;

    /// <summary>
    /// Starts as an empty list and is replaced from f_ItemId when Config_t_drop builds its
    /// dictionary.
    /// </summary>
    public List<RewardItem> m_DropData = new List<RewardItem>();

    public string f_Name { get { return Localization.Get(f_Name_old); } }
} //Item_t_drop

public class Config_t_drop : ScriptableObject {
  private Dictionary<uint, Item_t_drop> m_configDic;

  public Dictionary<uint, Item_t_drop> configDic
  {
    get
    {
      if (m_configDic == null)
      {
        // Built on first read. Each row's m_DropData is set to GameHelper.ParseRewards of its
        // f_ItemId. When two rows share an f_DropId, the later row is the one kept.
        m_configDic = new Dictionary<uint, Item_t_drop>();
        foreach (Item_t_drop item in Array)
        {
          m_configDic[item.f_DropId] = item;
          m_configDic[item.f_DropId].m_DropData = GameHelper.ParseRewards(item.f_ItemId);
        }
      }
      return m_configDic;
    }
  }

  /// <summary>
  /// Reading configDic here also triggers the reward parse for every row on the first call; an
  /// unknown key returns null.
  /// </summary>
  public Item_t_drop GetConfig(uint key)
  {
    if (configDic.ContainsKey(key))
    {
      return configDic[key];
    }
    return null;
  }
  public Item_t_drop[] Array;

  public static Config_t_drop Singleton { get; private set; }

  public static void Init()
  {
    LoadFromBundle();
  }

  private static void LoadFromBundle()
  {
    Common.NormalAssetItem item = new Common.NormalAssetItem("data/t_drop.u");
    item.Load(() => {
      // Singleton is set only in this callback, so it is null until the load completes.
      Singleton = item.AssetObj as Config_t_drop;
      item.Release();
    });
  }
} //Config_t_drop
