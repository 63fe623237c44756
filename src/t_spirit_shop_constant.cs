/*
 * Declares a spirit shop row with date strings and a localized shop name, plus a ScriptableObject
 * that holds the rows in Array and is exposed through Singleton once loaded.
 */
using UnityEngine;
 
[System.Serializable]
public class Item_t_spirit_shop_constant
{
	public uint f_ID;
	public uint f_ShopID;
	public string f_ShopName_old;  //tag_多语言
	public string f_StartTime;
	public string f_BeginDate;
	public string f_EndDate;
	public uint f_ItemShowID;
	   
	   //得到多语言对应字段
    public string f_ShopName{  
        get{
            return Localization.Get(f_ShopName_old);
        }
    }
}
 
//scriptableobject实现
public class Config_t_spirit_shop_constant : ScriptableObject
{
	//Array存储表格数据
	public Item_t_spirit_shop_constant[] Array; 
	//保存实例化对象
	public static Config_t_spirit_shop_constant Singleton{
   		get;
		private set;
	}
  
  	//初始化方法
  	public static void Init(){
   		LoadFromBundle();
  	}
  
   	private static void LoadFromBundle()
   	{
       	var item = new Common.NormalAssetItem("data/t_spirit_shop_constant.u");
        item.Load(()=>{
			// Singleton is set inside this callback, so reads before it runs see null, and a
			// failed as cast also leaves null.
			Singleton = item.AssetObj as Config_t_spirit_shop_constant;
			item.Release();
		});
   	}
}
