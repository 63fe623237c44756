/*Client Config*/
using System;
using UnityEngine;

public class Config_t_equip_upgrade_success_rate : ScriptableObject {
  /// <summary>
  /// 0 doubles as the not-yet-read marker.
  /// </summary>
  private uint maxStarUpLevel = 0;
  public uint MaxStarUpLevel
  {
    get
    {
      // Takes f_Level of the last row, so Array must be non-empty and ordered with the highest
      // level last; an empty Array throws IndexOutOfRangeException.
      if(maxStarUpLevel == 0)
      {
        maxStarUpLevel = Array[Array.Length - 1].f_Level;
      }
      return maxStarUpLevel;
    }
  }
	public Item_t_equip_upgrade_success_rate[] Array;

    public static Config_t_equip_upgrade_success_rate Singleton { get; private set; }    

    public static void Init() {
        LoadFromBundle();
    }

    private static void LoadFromBundle() {
        Common.NormalAssetItem item = new Common.NormalAssetItem("data/t_equip_upgrade_success_rate.u");
        item.Load(() => {
            Singleton = item.AssetObj as Config_t_equip_upgrade_success_rate;
            item.Release();
        });
  }
} //Config_t_equip_upgrade_success_rate
