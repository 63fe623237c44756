/*
 * Defines the active shop row, which has a localized item name, and its table asset. Init requests
 * the bundle, and the load callback sets Singleton and then releases the asset handle.
 */
#pragma warning disable
using UnityEngine;
[System.Serializable]
public class Item_t_active_shop
{
    public uint f_ItemID;
    public string f_ItemName_old;
    /// <summary>
    /// Calls Localization.Get on every read.
    /// </summary>
    public string f_ItemName {
        get
        {
            return Localization.Get( f_ItemName_old );
        }
    }
    public uint f_Sex;
    public uint f_ActivePrice;
    public uint f_LimitNum;
    public uint f_Chance;
}
public class Config_t_active_shop: ScriptableObject
{
    public Item_t_active_shop[] Array;

    public static Config_t_active_shop Singleton { get; private set; }

    public static void Init()
    {
        LoadFromBundle();
    }

    static void LoadFromBundle()
    {
        var asset = new Common.NormalAssetItem("data/t_active_shop.u");

        asset.Load(() => {
            Singleton = asset.AssetObj as Config_t_active_shop;
            asset.Release();
			
        });
    }
}
