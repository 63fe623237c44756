/*Client Config*/
using System;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;

[System.Serializable]
public class Item_t_equip_upgrade_consume_detail {
  //! 序列id
  public uint f_Index;
  //! 总消耗 总消耗钱1|总消耗钱2|……
  public string f_UpgradeConsume_1;
  public string f_UpgradeConsume_2;
  public string f_UpgradeConsume_3;
  public string f_UpgradeConsume_4;
  public string f_UpgradeConsume_5;
  public string f_UpgradeConsume_6;
  public string f_UpgradeConsume_7;
  public string f_UpgradeConsume_8;
  public string f_UpgradeConsume_9;
  public string f_UpgradeConsume_10;

  /// <summary>
  /// Maps star 1 through 10 to the matching f_UpgradeConsume column and hands that string to
  /// GameHelper.ParseRewardItems. Nothing is cached, so the column is parsed again on every call.
  /// </summary>
  public List<RewardItemElem> GetConsumes(int star)
  {
    string s = "";
    switch (star)
    {
      case 1:
        s = f_UpgradeConsume_1;
        break;
      case 2:
        s = f_UpgradeConsume_2;
        break;
      case 3:
        s = f_UpgradeConsume_3;
        break;
      case 4:
        s = f_UpgradeConsume_4;
        break;
      case 5:
        s = f_UpgradeConsume_5;
        break;
      case 6:
        s = f_UpgradeConsume_6;
        break;
      case 7:
        s = f_UpgradeConsume_7;
        break;
      case 8:
        s = f_UpgradeConsume_8;
        break;
      case 9:
        s = f_UpgradeConsume_9;
        break;
      case 10:
        s = f_UpgradeConsume_10;
        break;
      // Any star outside 1 to 10 leaves s empty, so an empty string is passed to the parser.
      default:
        break;
    }
    return GameHelper.ParseRewardItems(s);
  }
} //Item_t_equip_upgrade_consume_detail

public class Config_t_equip_upgrade_consume_detail : ScriptableObject {
	/// <summary>
	/// Rows are held only as an array with no lookup index, so callers locate the row they need
	/// themselves.
	/// </summary>
	public Item_t_equip_upgrade_consume_detail[] Array;

    public static Config_t_equip_upgrade_consume_detail Singleton { get; private set; }    

    public static void Init() {
        LoadFromBundle();
    }

    private static void LoadFromBundle()
    {
        Common.NormalAssetItem item = new Common.NormalAssetItem("data/t_equip_upgrade_consume_detail.u");
        item.Load(() => {
            // Singleton is assigned only once the Load callback fires; until then it is null.
            Singleton = item.AssetObj as Config_t_equip_upgrade_consume_detail;
            item.Release();
        });
    }
} //Config_t_equip_upgrade_consume_detail
