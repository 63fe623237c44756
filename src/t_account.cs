/*
 * Defines the account reward row and the ScriptableObject that holds these rows. Init loads the
 * asset from the bundle, and the load callback sets Singleton, which is null before that or if the
 * asset is of another type.
 */
#pragma warning disable
using UnityEngine;
[System.Serializable]
public class Item_t_account
{
    public uint f_ID;
    public string f_FirstRewardMale;
    public string f_FirstRewardFemale;
    public string f_RewardMale;
    public string f_RewardFemale;
}
public class Config_t_account: ScriptableObject
{
    public Item_t_account[] Array;

    public static Config_t_account Singleton { get; private set; }

    public static void Init()
    {
        LoadFromBundle();
    }

    static void LoadFromBundle()
    {
        var asset = new Common.NormalAssetItem("data/t_account.u");

        asset.Load(() => {
            Singleton = asset.AssetObj as Config_t_account;
            asset.Release();
			
        });
    }
}
