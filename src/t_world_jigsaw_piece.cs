/*
 * Declares a piece row linking f_RelationJigsawID and f_RelationItemID to a piece id and light
 * reward, plus a ScriptableObject that holds the rows and is exposed through Singleton.
 */
using UnityEngine;
 
[System.Serializable]
public class Item_t_world_jigsaw_piece
{
	public uint f_Index;
	public uint f_RelationJigsawID;
	public uint f_PieceID;
	public string f_LightReward;
	public uint f_RelationItemID;
}
 
//scriptableobject实现
public class Config_t_world_jigsaw_piece : ScriptableObject
{
	//Array存储表格数据
	public Item_t_world_jigsaw_piece[] Array; 
	//保存实例化对象
	public static Config_t_world_jigsaw_piece Singleton{
   		get;
		private set;
	}
  
  	//初始化方法
  	public static void Init(){
   		LoadFromBundle();
  	}
  
   	private static void LoadFromBundle()
   	{
       	// Each Init builds a new item for this path, and the last load to finish decides
       	// Singleton.
       	var item = new Common.NormalAssetItem("data/t_world_jigsaw_piece.u");
        item.Load(()=>{
			Singleton = item.AssetObj as Config_t_world_jigsaw_piece;
			item.Release();
		});
   	}
}
