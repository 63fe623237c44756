/*
 * Declares a weighted tip row whose f_TipsContent translates f_TipsContent_old through
 * Localization.Get on read, and a ScriptableObject that holds the rows and is exposed through
 * Singleton.
 */
using UnityEngine;
 
[System.Serializable]
public class Item_t_tips
{
	public uint f_TipsID;
	public string f_TipsContent_old;  //tag_多语言
	public uint f_TipsWeight;
	   
	   //得到多语言对应字段
    public string f_TipsContent{  
        get{
            return Localization.Get(f_TipsContent_old);
        }
    }
}
 
//scriptableobject实现
public class Config_t_tips : ScriptableObject
{
	//Array存储表格数据
	public Item_t_tips[] Array; 
	//保存实例化对象
	public static Config_t_tips Singleton{
   		get;
		private set;
	}
  
  	//初始化方法
  	public static void Init(){
   		LoadFromBundle();
  	}
  
   	private static void LoadFromBundle()
   	{
       	var item = new Common.NormalAssetItem("data/t_tips.u");
        item.Load(()=>{
			// Singleton stays null until this callback runs, and also after it if the asset is not
			// a Config_t_tips.
			Singleton = item.AssetObj as Config_t_tips;
			item.Release();
		});
   	}
}
