/*
 * Reward group rows with a drop ID and a preview string, loaded from an asset bundle into
 * Singleton by Init.
 */
using System;
using UnityEngine;
using Common;

[Serializable]
public class Item_t_marry_tree
{
    //奖励组ID，对应星点表
	public uint f_IndexID;					
    //奖励掉落组
    public uint f_DropID;					
    //奖励展示
    public string f_RewardPreview;					
}
public class Config_t_marry_tree : ScriptableObject
{
    public Item_t_marry_tree[] Array;

    static public Config_t_marry_tree Singleton { get; private set; }

    static public void Init()
    {
        LoadFromBundle();
    }

    //从AssetBundle中读取数据
    static void LoadFromBundle()
    {
        NormalAssetItem item = new NormalAssetItem("data/t_marry_tree.u");
        item.Load(() =>
        {
            // Singleton is null until this callback runs, and stays null if the cast fails.
            Singleton = item.AssetObj as Config_t_marry_tree;
            item.Release();
        });
    }
}
