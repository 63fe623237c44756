/*Client Config*/
using System;
using UnityEngine;

public class Config_t_family_head_frame : ScriptableObject {
  /// <summary>
  /// Walks Array from the end and returns the frame of the first row whose f_Total_Kinship is at
  /// most kinship, so with ascending thresholds the highest reached tier wins. Example: thresholds
  /// 0, 100 and 500 with kinship 250 pick the 100 row. A kinship below every threshold returns 0.
  /// </summary>
  public uint GetFamilyHeadFrameName(uint kinship)
  {
    for(int i = Array.Length - 1;i >=0;i--)
    {
      if(kinship >= Array[i].f_Total_Kinship)
      {
        return Array[i].f_Head_Frame;
      }
    }
    return 0;
  }
	public Item_t_family_head_frame[] Array;

    public static Config_t_family_head_frame Singleton { get; private set; }    

    public static void Init() {
        LoadFromBundle();
    }

    private static void LoadFromBundle()
    {
        Common.NormalAssetItem item = new Common.NormalAssetItem("data/t_family_head_frame.u");
        item.Load(() => {
            Singleton = item.AssetObj as Config_t_family_head_frame;
            item.Release();
        });
    }
} //Config_t_family_head_frame
