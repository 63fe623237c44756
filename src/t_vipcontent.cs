/*
 * Declares a VIP content row whose f_VIPContent translates f_VIPContent_old through
 * Localization.Get on each read, and a ScriptableObject holding rows that Init loads into
 * Singleton.
 */
using UnityEngine;
 
[System.Serializable]
public class Item_t_vipcontent
{
	public uint f_ID;
	public string f_VIPContent_old;  //tag_多语言
	public string f_VIPSubstance;
	   
	   //得到多语言对应字段
    public string f_VIPContent{  
        get{
            return Localization.Get(f_VIPContent_old);
        }
    }
}
 
//scriptableobject实现
public class Config_t_vipcontent : ScriptableObject
{
	//Array存储表格数据
	public Item_t_vipcontent[] Array; 
	//保存实例化对象
	public static Config_t_vipcontent Singleton{
   		get;
		private set;
	}
  
  	//初始化方法
  	public static void Init(){
   		LoadFromBundle();
  	}
  
   	private static void LoadFromBundle()
   	{
       	var item = new Common.NormalAssetItem("data/t_vipcontent.u");
        item.Load(()=>{
			// Readers must check for null: Singleton is unset before this runs, and null if the
			// cast fails.
			Singleton = item.AssetObj as Config_t_vipcontent;
			item.Release();
		});
   	}
}
