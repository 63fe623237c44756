/*Client Config*/
using System;
using UnityEngine;

public class Config_t_facebook : ScriptableObject {
	public Item_t_facebook[] Array;
    /// <summary>
    /// Scans Array linearly on each call. The first row whose f_Index matches wins, and null is
    /// returned when none does.
    /// </summary>
    public Item_t_facebook GetConfig(uint key)
    {
        for(int i = 0; i < Array.Length; i++)
        {
            if(Array[i].f_Index == key)
            {
                return Array[i];
            }
        }
        return null;
    }


    public static Config_t_facebook Singleton { get; private set; }

    public static void Init() {
        LoadFromBundle();
    }

    private static void LoadFromBundle()
    {
        Common.NormalAssetItem item = new Common.NormalAssetItem("data/t_facebook.u");
        item.Load(() => {
            Singleton = item.AssetObj as Config_t_facebook;
            item.Release();
        });
    }
} //Config_t_facebook
