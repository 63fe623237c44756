/*
 * Serializable config row pairing an id with a string value and two descriptions; f_des and f_des2
 * resolve their _old keys through Localization.Get on each read.
 */
using UnityEngine;
 
[System.Serializable]
public class Item_t_system_config
{
	public uint f_id;
	public string f_value;
	public string f_des_old;  //tag_多语言
	public string f_des2_old;  //tag_多语言
	public string f_ClassName;
	public string f_ClassNameType;
	   
	   //得到多语言对应字段
    public string f_des{  
        get{
            return Localization.Get(f_des_old);
        }
    }
    public string f_des2{  
        get{
            return Localization.Get(f_des2_old);
        }
    }
}
