/*
 * Holds the home-constants table as a bare Array with no lookup, loaded from an asset bundle into
 * Singleton. Each row also parses its order-purchase cost string into numbers on demand.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
 
//家园常量表
public class Config_t_home_constant : ScriptableObject
{
	public Item_t_home_constant[] Array;

	//--------------
	public static Config_t_home_constant Singleton { get; private set; } 
	
	public static void Init()
	{
		LoadFromBundle();
	}

	private static void LoadFromBundle()
	{
		Common.NormalAssetItem asset = new Common.NormalAssetItem("data/t_home_constant.u");
		asset.Load(() => { Singleton = asset.AssetObj as Config_t_home_constant; asset.Release(); });
	}
}

[Serializable]
public class Item_t_home_constant
{
    /// <summary>
    /// Cache for BuyOrderAvaliableTimesCost, excluded from serialization so it is filled from
    /// f_MoneyQuantity on first read.
    /// </summary>
    [NonSerialized]
    private List<uint> buyOrderAvaliableTimesCost;
    public uint f_Index;
	public uint f_QuestNum;
    public uint f_OrderNum;
    public uint f_DailyHelpNum;
    public uint f_HelpHelpPoint;
    public uint f_DailySeedingTimes;
    public uint f_DailyFertilizationTimes;
    public uint f_FertilizationHelpPoint;
    public uint f_DailyWateringTimes;
    public uint f_WateringHelpPoint;
    public uint f_WateringHomeCoinAward;
    public uint f_LimitedLevelPurchase;
    public uint f_LimitedLevelOrder;
    public uint f_LimitedLevelMake;
    public uint f_LimitedLevelPet;
    public uint f_DropID;

    public uint f_OrderNumEx;//每次解锁新增可发布数量
    public ushort f_CurrencyType;
    public string f_MoneyQuantity;
    public string f_WateringReward;
    public uint f_OrderNumMax;

    public List<uint> BuyOrderAvaliableTimesCost
    {
        get
        {
            if (buyOrderAvaliableTimesCost == null)
            {
                buyOrderAvaliableTimesCost = new List<uint>();
                // Empty segments are dropped, so "10||30|" yields [10, 30]. uint.Parse throws on
                // any non-numeric or negative segment, and the list is built once and not
                // refreshed if f_MoneyQuantity changes later.
                string[] s = f_MoneyQuantity.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < s.Length; i++)
                {
                    buyOrderAvaliableTimesCost.Add(uint.Parse(s[i]));
                }
            }
            return buyOrderAvaliableTimesCost;
        }
    }
}
