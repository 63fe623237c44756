/*
 * Declares a three-uint row of index, soul value and reward, and a ScriptableObject that keeps
 * rows in Array and exposes them through Singleton after loading.
 */
using UnityEngine;
 
[System.Serializable]
public class Item_t_world_dance
{
	public uint f_Index;
	public uint f_SoulValue;
	public uint f_Reward;
}
 
//scriptableobject实现
public class Config_t_world_dance : ScriptableObject
{
	//Array存储表格数据
	public Item_t_world_dance[] Array; 
	//保存实例化对象
	public static Config_t_world_dance Singleton{
   		get;
		private set;
	}
  
  	//初始化方法
  	public static void Init(){
   		LoadFromBundle();
  	}
  
   	private static void LoadFromBundle()
   	{
       	var item = new Common.NormalAssetItem("data/t_world_dance.u");
        item.Load(()=>{
			// A type mismatch leaves Singleton null.
			Singleton = item.AssetObj as Config_t_world_dance;
			item.Release();
		});
   	}
}
