/*Client Config*/
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Item_t_equip {
  //! 服装物品ID
  public uint f_ItemID;
  //! 服装名称
  public string f_Name_old;
  //! 模型
  public string f_Model;
  //! 可操作动作
  public ushort f_CanAction;
  //! 进入动作
  public ushort f_EnterAction;
  //! 进入特效
  public string f_EnterEffect;
  //! 待机动作
  public ushort f_StandbyAction;
  //! 休闲动作
  public ushort f_RestAction;
  //! 人骑骑乘坐标
  public byte f_RidePosition;
  //! 表情控制
  public ushort f_FaceType;
  //! 肤色
  public string f_SkinValue;
  //! 移动速度
  public float f_Speed;
  //! 效果物件动作播放
  public ushort f_CanEffect;
  //! 随行动作
  public ushort f_FollowingFody;
  //! 试穿音效
  public string f_PutonEffAudio;
  //! 移动音效
  public string f_MoveEffAudio;
  //! 套装id
  public uint f_SuitID;
  //! 坐骑滑翔动作
  public ushort f_SpicialAction;
  //! 默认朝向
  public uint f_DefaultRotation;
  //! 属性
  public uint f_Zoom;
  //! Y轴偏移
  public string f_YAxis;

  //! 组合
  public uint f_GroupID;
  //! 属性
  public string f_Attribute;

  /// <summary>
  /// Serves as the parsed flag for skin colour. It is null until any of the three SkinColor getters
  /// runs, and it is then set even when parsing failed, so parsing happens at most once per row.
  /// </summary>
  private byte[] skinColor;

  //最小为0
  private byte skinColor_r = 150;
  /// <summary>
  /// The three getters share one parse: f_SkinValue is read as "r,g,b" with empty entries dropped,
  /// and each part is parsed to a byte. Each component stays at 150 unless f_SkinValue supplies it.
  /// </summary>
  public byte SkinColor_R
  {
    get
    {
      if(skinColor == null)
      {        
        if (!String.IsNullOrEmpty(f_SkinValue))
        {
          string[] result = f_SkinValue.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
          // Parts are assigned in order, so a failure keeps whatever was already parsed: "200,abc"
          // gives r 200, with g and b left at 150. Fewer than three parts, or a value over 255,
          // also ends in the catch.
          try
          {
            skinColor_r = byte.Parse(result[0]);
            skinColor_g = byte.Parse(result[1]);
            skinColor_b = byte.Parse(result[2]);
          }
          catch(Exception e)
          {
            Debug.LogWarning("Invalid skin color format:" + f_SkinValue + ", exception:" + e.Message);
          }        
        }

        skinColor = new byte[3];
        skinColor[0] = skinColor_r;
        skinColor[1] = skinColor_g;
        skinColor[2] = skinColor_b;
      }
      return skinColor_r; 
    }
  }

  private byte skinColor_g = 150;
  /// <summary>
  /// Same parse as SkinColor_R; whichever getter runs first fills all three components.
  /// </summary>
  public byte SkinColor_G
  {
    get
    {
      if (skinColor == null)
      {
        if (!String.IsNullOrEmpty(f_SkinValue))
        {
          string[] result = f_SkinValue.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
          try
          {
            skinColor_r = byte.Parse(result[0]);
            skinColor_g = byte.Parse(result[1]);
            skinColor_b = byte.Parse(result[2]);
          }
          catch (Exception e)
          {
            Debug.LogWarning("Invalid skin color format:" + f_SkinValue + ", exception:" + e.Message);
          }
        }

        skinColor = new byte[3];
        skinColor[0] = skinColor_r;
        skinColor[1] = skinColor_g;
        skinColor[2] = skinColor_b;
      }
      return skinColor_g;
    }
  }

  private byte skinColor_b = 150;
  /// <summary>
  /// Same shared parse; after the first run this getter only returns the stored blue value.
  /// </summary>
  public byte SkinColor_B
  {
    get
    {
      if (skinColor == null)
      {
        if (!String.IsNullOrEmpty(f_SkinValue))
        {
          string[] result = f_SkinValue.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
          try
          {
            skinColor_r = byte.Parse(result[0]);
            skinColor_g = byte.Parse(result[1]);
            skinColor_b = byte.Parse(result[2]);
          }
          catch (Exception e)
          {
            Debug.LogWarning("Invalid skin color format:" + f_SkinValue + ", exception:" + e.Message);
          }
        }

        skinColor = new byte[3];
        skinColor[0] = skinColor_r;
        skinColor[1] = skinColor_g;
        skinColor[2] = skinColor_b;
      }
      return skinColor_b;
    }
  }

  /// <summary>
  /// A suit or group ID of 0 means the item belongs to none.
  /// </summary>
  public bool IsSuit
  {
    get
    {
      return f_SuitID != 0;
    }
  }

  public bool IsGroup
  {
    get
    {
      return f_GroupID != 0;
    }
  }

  private HashSet<int> attribute;
  public HashSet<int> Attribute
  {
    get
    {
      // Parsed once from the '|'-separated f_Attribute. An entry that is not a number is added as
      // 0 and duplicates collapse, so "3|x|3" gives {3, 0}, and an empty f_Attribute gives {0}.
      if (attribute == null)
      {
        string[] atts = f_Attribute.Split('|');
        if (atts.Length == 0)
        { 
          attribute = null;
          return attribute;
        }
        attribute = new HashSet<int>();
        for (int i = 0; i < atts.Length; i++)
        {
          int result = 0;
          int.TryParse(atts[i], out result);
          attribute.Add(result);
        }
      }
      return attribute;
    }
  }

  public string f_Name
  {
    get
    {
      return Localization.Get(f_Name_old);
    }
  }

} //Item_t_equip

public class Config_t_equip : ScriptableObject {
	public Item_t_equip[] Array;

    private Dictionary<uint, Item_t_equip> m_configDic;
    private Dictionary<uint, List<Item_t_equip>> m_suitDic;//key为套装ID
    private Dictionary<uint, List<Item_t_equip>> m_groupDic;//key为组合ID
    /// <summary>
    /// The first read builds three indexes in one pass over Array: items by f_ItemID, plus lists
    /// keyed by nonzero suit ID and by nonzero group ID, both in Array order. A repeated item ID
    /// keeps the later row in configDic, but both rows still join their suit and group lists.
    /// </summary>
    public Dictionary<uint, Item_t_equip> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_equip>();
                m_suitDic = new Dictionary<uint, List<Item_t_equip>>();
                m_groupDic = new Dictionary<uint, List<Item_t_equip>>();
                foreach (Item_t_equip item in Array)
                {
                    m_configDic[item.f_ItemID] = item;
                    if (item.IsSuit)
                    {
                        if(!m_suitDic.ContainsKey(item.f_SuitID))
                        {
                          m_suitDic[item.f_SuitID] = new List<Item_t_equip>();
                        }
                        m_suitDic[item.f_SuitID].Add(item);
                    }
                    if (item.IsGroup)
                    {
                        if (!m_groupDic.ContainsKey(item.f_GroupID))
                        {
                            m_groupDic[item.f_GroupID] = new List<Item_t_equip>();
                        }
                        m_groupDic[item.f_GroupID].Add(item);
                    }
                }
            }
            return m_configDic;
        }
    }

    /// <summary>
    /// A key of 0 returns null quietly; any other unknown key logs an error before returning null.
    /// </summary>
    public Item_t_equip GetConfig(uint key)
    {
        if (configDic.ContainsKey(key))
        {
            return configDic[key];
        }
        else if(key != 0)
        {
            Debug.LogError(string.Format("<color=#00EAFF>t_equip</color>  not find f_ItemID:{0}", key));
        }
        return null;
    }

    public List<Item_t_equip> GetSuit(uint key)
    {
        // Touching configDic first forces the lazy build, which is what creates m_suitDic; reading
        // m_suitDic before that build would hit null.
        if (configDic != null && m_suitDic.ContainsKey(key))
        {
            return m_suitDic[key];
        }
        return null;
    }

    public List<Item_t_equip> GetGroup(uint key)
    {
        // Same forced build as GetSuit, here so that m_groupDic exists before it is read.
        if (configDic != null && m_groupDic.ContainsKey(key))
        {
            return m_groupDic[key];
        }
        return null;
    }

    public static Config_t_equip Singleton { get; private set; }

    public static void Init()
    {
        LoadFromBundle();
    }

    private static void LoadFromBundle()
    {
        Common.NormalAssetItem item = new Common.NormalAssetItem("data/t_equip.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_equip;
            item.Release();
        });
    }
} //Config_t_equip
