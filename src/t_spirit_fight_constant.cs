/*
 * Declares a constants row and a ScriptableObject holding such rows in Array; Init starts loading
 * the asset, and Singleton is set only when the Load callback runs.
 */
using UnityEngine;
 
[System.Serializable]
public class Item_t_spirit_fight_constant
{
	public uint f_Index;
	public uint f_link_time;
	public uint f_gam_time;
	public uint f_role_limit;
	public uint f_FightLimt;
	public uint f_FightRecoverLimt;
	public uint f_FightRecoverTime;
	public uint f_ShowTime;
	public uint f_ShowTimeComboLim;
	public uint f_ShowTimeComboSpace;
}
 
//scriptableobject实现
public class Config_t_spirit_fight_constant : ScriptableObject
{
	//Array存储表格数据
	public Item_t_spirit_fight_constant[] Array; 
	//保存实例化对象
	public static Config_t_spirit_fight_constant Singleton{
   		get;
		private set;
	}
  
  	//初始化方法
  	public static void Init(){
   		LoadFromBundle();
  	}
  
   	private static void LoadFromBundle()
   	{
       	var item = new Common.NormalAssetItem("data/t_spirit_fight_constant.u");
        item.Load(()=>{
			// The as cast gives null when the loaded asset is another type, and calling Init again
			// replaces Singleton with the result of a new load.
			Singleton = item.AssetObj as Config_t_spirit_fight_constant;
			item.Release();
		});
   	}
}
