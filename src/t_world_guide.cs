/*
 * Declares a world guide row whose byte ids hold 0 to 255 and whose f_EventDes translates
 * f_EventDes_old through Localization.Get, and a ScriptableObject loaded into Singleton by Init.
 */
using UnityEngine;
 
[System.Serializable]
public class Item_t_world_guide
{
	public byte f_ID;
	public byte f_type;
	public byte f_EventID;
	public uint f_SceneID;
	public string f_position;
	public string f_EventDes_old;  //tag_多语言
	public string f_index;
	public byte f_open;
	   
	   //得到多语言对应字段
    public string f_EventDes{  
        get{
            return Localization.Get(f_EventDes_old);
        }
    }
}
 
//scriptableobject实现
public class Config_t_world_guide : ScriptableObject
{
	//Array存储表格数据
	public Item_t_world_guide[] Array; 
	//保存实例化对象
	public static Config_t_world_guide Singleton{
   		get;
		private set;
	}
  
  	//初始化方法
  	public static void Init(){
   		LoadFromBundle();
  	}
  
   	private static void LoadFromBundle()
   	{
       	var item = new Common.NormalAssetItem("data/t_world_guide.u");
        item.Load(()=>{
			// Singleton is null until this callback assigns the loaded asset, so early readers see
			// no table.
			Singleton = item.AssetObj as Config_t_world_guide;
			item.Release();
		});
   	}
}
