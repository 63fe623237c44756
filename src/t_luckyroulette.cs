/*
 * Roulette event rows with date strings, gendered reward strings, an ad count cap and a cooldown,
 * stored in a ScriptableObject loaded from an asset bundle. Init starts the load, and Singleton is
 * set in its callback.
 */
using System;
using UnityEngine;
using Common;

[Serializable]
public class Item_t_luckyroulette
{
    //开始日期
	public string f_BeginDate;					
    //结束日期 
    public string f_EndDate;					
    //剧情抽奖奖励（男）
    public string f_RewardMale;					
    //剧情抽奖奖励（女）
    public string f_RewardFemale;					
    //剧情抽奖奖励前十名显示（男）
    public string f_ShowRewardM;					
    //剧情抽奖奖励前十名显示（女）
    public string f_ShowRewardW;					
    //活动总广告次数上限（男女总共次数）
    public uint f_AllADNum;					
    //活动广告播放冷却时间
    public uint f_CDTime;					
}
public class Config_t_luckyroulette : ScriptableObject
{
    public Item_t_luckyroulette[] Array;

    static public Config_t_luckyroulette Singleton { get; private set; }

    /// <summary>
    /// Each call starts a fresh load and replaces Singleton when its callback runs.
    /// </summary>
    static public void Init()
    {
        LoadFromBundle();
    }

    //从AssetBundle中读取数据
    static void LoadFromBundle()
    {
        NormalAssetItem item = new NormalAssetItem("data/t_luckyroulette.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_luckyroulette;
            item.Release();
        });
    }
}
