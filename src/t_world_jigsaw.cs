/*
 * Declares a jigsaw row with M and F reward strings, a drop id and a name read through
 * Localization.Get, and a ScriptableObject whose Singleton is set when the asset loads.
 */
using UnityEngine;
 
[System.Serializable]
public class Item_t_world_jigsaw
{
	public uint f_JigsawID;
	public string f_JigsawName_old;  //tag_多语言
	public string f_MReward;
	public string f_FReward;
	public uint f_RelationDropID;
	public string f_JigsawRes;
	   
	   //得到多语言对应字段
    public string f_JigsawName{  
        get{
            return Localization.Get(f_JigsawName_old);
        }
    }
}
 
//scriptableobject实现
public class Config_t_world_jigsaw : ScriptableObject
{
	//Array存储表格数据
	public Item_t_world_jigsaw[] Array; 
	//保存实例化对象
	public static Config_t_world_jigsaw Singleton{
   		get;
		private set;
	}
  
  	//初始化方法
  	public static void Init(){
   		LoadFromBundle();
  	}
  
   	private static void LoadFromBundle()
   	{
       	var item = new Common.NormalAssetItem("data/t_world_jigsaw.u");
        item.Load(()=>{
			// The as cast stores null if the asset has another type, and Release runs only after
			// the reference is kept.
			Singleton = item.AssetObj as Config_t_world_jigsaw;
			item.Release();
		});
   	}
}
