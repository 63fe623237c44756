/*
 * Declares a row of active level, count, limit, chance, reward id and time, and a ScriptableObject
 * whose Singleton is assigned when its asset finishes loading.
 */
using UnityEngine;
 
[System.Serializable]
public class Item_t_tuanzigift
{
	public uint f_ActiveLevel;
	public uint f_ActiveNum;
	public uint f_ADLimit;
	public uint f_ActiveChance;
	public string f_RewardID;
	public uint f_time;
}
 
//scriptableobject实现
public class Config_t_tuanzigift : ScriptableObject
{
	//Array存储表格数据
	public Item_t_tuanzigift[] Array; 
	//保存实例化对象
	public static Config_t_tuanzigift Singleton{
   		get;
		private set;
	}
  
  	//初始化方法
  	public static void Init(){
   		// Each call starts a new load, and a later completion overwrites Singleton.
   		LoadFromBundle();
  	}
  
   	private static void LoadFromBundle()
   	{
       	var item = new Common.NormalAssetItem("data/t_tuanzigift.u");
        item.Load(()=>{
			Singleton = item.AssetObj as Config_t_tuanzigift;
			item.Release();
		});
   	}
}
