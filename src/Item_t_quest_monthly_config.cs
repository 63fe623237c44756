using System;
using UnityEngine;
using Common;

/// <summary>
/// Monthly-card activity settings. The begin and end dates are raw strings, and both price fields
/// are in cents, so 3000 means 30.00.
/// </summary>
[Serializable]
public class Item_t_quest_monthly_config
{
	///<summary>
	///配置ID
	///</summary>
	public uint f_ActivityNum;

	///<summary>
	///活动开始日期
	///</summary>
	public string f_BeginDate;

	///<summary>
	///活动结束日期
	///</summary>
	public string f_EndDate;

	///<summary>
	///男性充值档位ID
	///</summary>
	public uint f_GoldRechargeID;

	///<summary>
	///男性折扣购买道具编号
	///</summary>
	public uint f_GoldDiscountItemID;

	///<summary>
	///男性充值档位ID(双倍卡)
	///</summary>
	public uint f_GoldRechargeID_D;

	///<summary>
	///男性活动双倍卡奖励
	///</summary>
	public string f_GoldReward;

	///<summary>
	///男性金币奖励展示物品
	///</summary>
	public string f_GoldDisplayM;

	///<summary>
	///男性双倍卡数量奖励展示物品
	///</summary>
	public string f_DoubleDisplayM;

	///<summary>
	///男性月卡展示图片
	///</summary>
	public string f_ManDisplay;

	///<summary>
	///女性金币奖励展示物品
	///</summary>
	public string f_GoldDisplay;

	///<summary>
	///女性双倍卡数量奖励展示物品
	///</summary>
	public string f_DoubleDisplayWM;

	///<summary>
	///女性月卡展示图片
	///</summary>
	public string f_WomanDisplayWM;

	///<summary>
	///活动截图相机参数
	///</summary>
	public uint f_Camera_FieldOfView;

	///<summary>
	///活动截图相机参数
	///</summary>
	public uint f_Camera_PositionY;

	///<summary>
	///接取基础金额（分）
	///</summary>
	public uint f_ActivityPrice;

	///<summary>
	///不接取每日惩罚金额（分）
	///</summary>
	public uint f_Activitylimit;

	///<summary>
	///抽卡活动ID
	///</summary>
	public uint f_RandomActive;

	///<summary>
	///不同天数奖励
	///</summary>
	public string f_RandomReward;

	///<summary>
	///不同天数抽奖概率
	///</summary>
	public string f_RandomChance;

	///<summary>
	///抽卡规则描述
	///</summary>
	public string f_RandomTip_old;

	/// <summary>
	/// The draw-rule tip is localized on each read from the _old key.
	/// </summary>
	public string f_RandomTip
	{
		get
		{
			return Localization.Get(f_RandomTip_old);
		}
	}
}

/// <summary>
/// Bundle-loaded monthly-card settings, available through Singleton after the load.
/// </summary>
public class Config_t_quest_monthly_config : ScriptableObject
{
	public Item_t_quest_monthly_config[] Array;

	public static Config_t_quest_monthly_config Singleton
	{
		get;
		private set;
	}

	public static void Init()
	{
		LoadFromBundle();
	}

	private static void LoadFromBundle()
	{
		NormalAssetItem assetItem = new NormalAssetItem("data/t_quest_monthly_config.u");
		assetItem.Load(delegate
		{
			Singleton = (assetItem.AssetObj as Config_t_quest_monthly_config);
			assetItem.Release();
		});
	}
}
