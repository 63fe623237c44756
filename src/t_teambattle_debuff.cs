/*
 * Declares a debuff row of champion count, discount and icon, and a ScriptableObject that stores
 * rows in Array and publishes itself through Singleton after loading.
 */
using UnityEngine;
 
[System.Serializable]
public class Item_t_teambattle_debuff
{
	public uint f_ChampionNum;
	public uint f_MarkDiscount;
	public string f_Icon;
}
 
//scriptableobject实现
public class Config_t_teambattle_debuff : ScriptableObject
{
	//Array存储表格数据
	public Item_t_teambattle_debuff[] Array; 
	//保存实例化对象
	public static Config_t_teambattle_debuff Singleton{
   		get;
		private set;
	}
  
  	//初始化方法
  	public static void Init(){
   		LoadFromBundle();
  	}
  
   	private static void LoadFromBundle()
   	{
       	var item = new Common.NormalAssetItem("data/t_teambattle_debuff.u");
        item.Load(()=>{
			// A failed as cast stores null here rather than throwing.
			Singleton = item.AssetObj as Config_t_teambattle_debuff;
			item.Release();
		});
   	}
}
