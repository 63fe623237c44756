/*
 * Declares a row of world constants such as per-minute rewards, limits, refresh cost and parachute
 * multipliers, all uint except f_ExchangeReward, and a ScriptableObject whose Singleton is set
 * when its asset loads.
 */
using UnityEngine;
 
[System.Serializable]
public class Item_t_world_constant
{
	public uint f_Index;
	public uint f_AutoDanceRewardPerMinute;
	public uint f_DanceRewardLimit;
	public uint f_InteractionTimes;
	public uint f_RefreshTimes;
	public uint f_RefreshCost;
	public string f_ExchangeReward;
	public uint f_GiveNum;
	public uint f_LevelLimits;
	public uint f_RainbowCoinPerMinute;
	public uint f_RainbowCoinLimit;
	public uint f_BreathingConsumptionPS;
	public uint f_ParachutingTimes;
	public uint f_Parachute_CoinMultiple;
	public uint f_Parachute_CoinLimit;
}
 
//scriptableobject实现
public class Config_t_world_constant : ScriptableObject
{
	//Array存储表格数据
	public Item_t_world_constant[] Array; 
	//保存实例化对象
	public static Config_t_world_constant Singleton{
   		get;
		private set;
	}
  
  	//初始化方法
  	public static void Init(){
   		LoadFromBundle();
  	}
  
   	private static void LoadFromBundle()
   	{
       	// The path is fixed, so this loader always reads the same data asset; calling Init again
       	// reloads it and replaces Singleton.
       	var item = new Common.NormalAssetItem("data/t_world_constant.u");
        item.Load(()=>{
			Singleton = item.AssetObj as Config_t_world_constant;
			item.Release();
		});
   	}
}
