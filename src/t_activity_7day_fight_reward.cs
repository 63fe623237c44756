/*
 * Defines the seven-day fight reward row, which holds only strings, and the table asset that Init
 * loads.
 */
#pragma warning disable
using UnityEngine;
[System.Serializable]
public class Item_t_activity_7day_fight_reward
{
    public string f_Activate;
    public string f_FinalRewardMale;
    public string f_FinalRewardFemale;
    public string f_Pic;
}
public class Config_t_activity_7day_fight_reward: ScriptableObject
{
    public Item_t_activity_7day_fight_reward[] Array;

    public static Config_t_activity_7day_fight_reward Singleton { get; private set; }

    public static void Init()
    {
        LoadFromBundle();
    }

    static void LoadFromBundle()
    {
        var asset = new Common.NormalAssetItem("data/t_activity_7day_fight_reward.u");

        // The cast with as leaves Singleton null if the loaded object is not this type, rather
        // than throwing.
        asset.Load(() => {
            Singleton = asset.AssetObj as Config_t_activity_7day_fight_reward;
            asset.Release();
        });
    }
}
