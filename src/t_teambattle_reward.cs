/*
 * Declares a reward row with a string ranking and reward, and a ScriptableObject whose Init starts
 * an asset load that later assigns Singleton.
 */
using UnityEngine;
 
[System.Serializable]
public class Item_t_teambattle_reward
{
	public uint f_RewardID;
	public uint f_BattleType;
	public string f_Ranking;
	public string f_Reward;
}
 
//scriptableobject实现
public class Config_t_teambattle_reward : ScriptableObject
{
	//Array存储表格数据
	public Item_t_teambattle_reward[] Array; 
	//保存实例化对象
	public static Config_t_teambattle_reward Singleton{
   		get;
		private set;
	}
  
  	//初始化方法
  	public static void Init(){
   		LoadFromBundle();
  	}
  
   	private static void LoadFromBundle()
   	{
       	var item = new Common.NormalAssetItem("data/t_teambattle_reward.u");
        item.Load(()=>{
			// Release follows the assignment, so the asset reference is captured before the item
			// is released.
			Singleton = item.AssetObj as Config_t_teambattle_reward;
			item.Release();
		});
   	}
}
