/*
 * Serializable sticker group row; f_Name and f_Desc pass their _old keys to Localization.Get on
 * every read, while f_Price and f_Order stay raw strings.
 */
using UnityEngine;
 
[System.Serializable]
public class Item_t_sticker
{
	public uint f_GroupID;
	public string f_Price;
	public string f_Name_old;  //tag_多语言
	public string f_Desc_old;  //tag_多语言
	public string f_Order;
	   
	   //得到多语言对应字段
    public string f_Name{  
        get{
            return Localization.Get(f_Name_old);
        }
    }
    public string f_Desc{  
        get{
            return Localization.Get(f_Desc_old);
        }
    }
}
