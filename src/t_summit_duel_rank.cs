/*
 * Declares a rank reward row spanning f_RankingStart to f_RankingEnd with male and female reward
 * strings, and a ScriptableObject whose Singleton is set when its asset loads.
 */
using UnityEngine;
 
[System.Serializable]
public class Item_t_summit_duel_rank
{
	public uint f_RewardID;
	public uint f_RankingStart;
	public uint f_RankingEnd;
	public string f_MaleReward;
	public string f_FemaleReward;
}
 
//scriptableobject实现
public class Config_t_summit_duel_rank : ScriptableObject
{
	//Array存储表格数据
	public Item_t_summit_duel_rank[] Array; 
	//保存实例化对象
	public static Config_t_summit_duel_rank Singleton{
   		get;
		private set;
	}
  
  	//初始化方法
  	public static void Init(){
   		LoadFromBundle();
  	}
  
   	private static void LoadFromBundle()
   	{
       	var item = new Common.NormalAssetItem("data/t_summit_duel_rank.u");
        item.Load(()=>{
			// Until this callback runs, Singleton remains null.
			Singleton = item.AssetObj as Config_t_summit_duel_rank;
			item.Release();
		});
   	}
}
