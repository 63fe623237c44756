/*
 * Loads a table of which only the first row is read, exposed as Config; Singleton is set in the
 * bundle load callback.
 */
using System;
using UnityEngine;
  
using Common;

public class Config_t_settlement_coefficient : ScriptableObject
{
    public Item_t_settlement_coefficient[] Array = null;

    /// <summary>
    /// Indexes Array[0] directly, so an empty Array throws IndexOutOfRangeException.
    /// </summary>
    public Item_t_settlement_coefficient Config
    {
        get { return Array[0]; }
    }

    public static Config_t_settlement_coefficient Singleton { get; private set; }
    public static void Init()
    {
        LoadFromBundle();
    }

    static void LoadFromBundle()
    {
        var bundle = new NormalAssetItem("data/t_settlement_coefficient.u");
        bundle.Load(() =>
        {
            Singleton = bundle.AssetObj as Config_t_settlement_coefficient;
            bundle.Release();
        });
    }
}
