/*
 * Serializable sticker entry row; even the f_Atlas value is looked up through Localization.Get
 * from f_Atlas_old.
 */
using UnityEngine;
 
[System.Serializable]
public class Item_t_sticker_details
{
	public uint f_GroupID;
	public uint f_ID;
	public uint f_Type;
	public string f_Atlas_old;  //tag_多语言
	public string f_Resource;
	   
	   //得到多语言对应字段
    public string f_Atlas{  
        get{
            return Localization.Get(f_Atlas_old);
        }
    }
}
