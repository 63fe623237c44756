/*
 * Matchmaking rules with a player count, a countdown and a robot quality string, loaded from an
 * asset bundle into a static Singleton by Init.
 */
using System;
using UnityEngine;
using Common;

[Serializable]
public class Item_t_match_rule
{
    //匹配人数
	public uint f_MatchNumber;					
    //匹配倒计时
    public uint f_MatchTime;					
    //机器人品质概率
    public string f_RobotQuality;					
}
public class Config_t_match_rule : ScriptableObject
{
    public Item_t_match_rule[] Array;

    static public Config_t_match_rule Singleton { get; private set; }

    static public void Init()
    {
        LoadFromBundle();
    }

    //从AssetBundle中读取数据
    static void LoadFromBundle()
    {
        NormalAssetItem item = new NormalAssetItem("data/t_match_rule.u");
        item.Load(() =>
        {
            // The callback sets Singleton before Release, so the cast result is kept.
            Singleton = item.AssetObj as Config_t_match_rule;
            item.Release();
        });
    }
}
