/*
 * Declares a spirit quest row whose six text properties each call Localization.Get with their _old
 * key on every read, and a ScriptableObject that keeps all rows in Array. Callers run Init first,
 * because Singleton is only set there and stays null until the asset named in LoadFromBundle
 * finishes loading and the callback assigns it.
 */
using UnityEngine;
 
[System.Serializable]
public class Item_t_spirit_quest
{
	public uint f_TaskId;
	public uint f_TaskGroupId;
	public string f_TaskTitleOne_old;  //tag_多语言
	public string f_TaskTitleTwo_old;  //tag_多语言
	public string f_Describe_old;  //tag_多语言
	public string f_StoryDescription_old;  //tag_多语言
	public uint f_TaskType;
	public uint f_Event;
	public string f_TaskDescription_old;  //tag_多语言
	public uint f_FrontTask;
	public uint f_Value;
	public string f_ItemID;
	public string f_TaskProgress_old;  //tag_多语言
	public string f_Coordinate;
	public uint f_Evaluation;
	public uint f_Pattern;
	public uint f_Difficulty;
	public uint f_PeopleNum;
	public uint f_UnlockLevel;
	public string f_MaleReward;
	public string f_FemaleReward;
	public uint f_SceneType;
	   
	   //得到多语言对应字段
    public string f_TaskTitleOne{  
        get{
            return Localization.Get(f_TaskTitleOne_old);
        }
    }
    public string f_TaskTitleTwo{  
        get{
            return Localization.Get(f_TaskTitleTwo_old);
        }
    }
    public string f_Describe{  
        get{
            return Localization.Get(f_Describe_old);
        }
    }
    public string f_StoryDescription{  
        get{
            return Localization.Get(f_StoryDescription_old);
        }
    }
    public string f_TaskDescription{  
        get{
            return Localization.Get(f_TaskDescription_old);
        }
    }
    public string f_TaskProgress{  
        get{
            return Localization.Get(f_TaskProgress_old);
        }
    }
}
 
//scriptableobject实现
public class Config_t_spirit_quest : ScriptableObject
{
	//Array存储表格数据
	public Item_t_spirit_quest[] Array; 
	//保存实例化对象
	public static Config_t_spirit_quest Singleton{
   		get;
		private set;
	}
  
  	//初始化方法
  	public static void Init(){
   		LoadFromBundle();
  	}
  
   	private static void LoadFromBundle()
   	{
       	// Each Init call builds a new NormalAssetItem for the same path, so repeated calls repeat
       	// the load and reassign Singleton.
       	var item = new Common.NormalAssetItem("data/t_spirit_quest.u");
        item.Load(()=>{
			// The as cast yields null if the asset is of another type, so Singleton can still be
			// null after loading; Release runs only after the reference is stored.
			Singleton = item.AssetObj as Config_t_spirit_quest;
			item.Release();
		});
   	}
}
