/*
 * Serializable medicine item row; f_ItemName and f_BuffDescribe each pass their _old key to
 * Localization.Get whenever they are read, leaving the stored keys unchanged.
 */
using UnityEngine;
 
[System.Serializable]
public class Item_t_spirit_medicament
{
	public uint f_ItemID;
	public string f_ItemName_old;  //tag_多语言
	public uint f_BuffEffect;
	public uint f_BuffNum;
	public string f_BuffDescribe_old;  //tag_多语言
	   
	   //得到多语言对应字段
    public string f_ItemName{  
        get{
            return Localization.Get(f_ItemName_old);
        }
    }
    public string f_BuffDescribe{  
        get{
            return Localization.Get(f_BuffDescribe_old);
        }
    }
}
