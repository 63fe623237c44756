/*
 * Serializable area row whose f_AreaName property resolves f_AreaName_old through Localization.Get
 * on each access.
 */
using UnityEngine;
 
[System.Serializable]
public class Item_t_spirit_fight_area
{
	public uint f_AreaNum;
	public string f_AreaName_old;  //tag_多语言
	public string f_OpenTime;
	public string f_Picture;
	   
	   //得到多语言对应字段
    public string f_AreaName{  
        get{
            return Localization.Get(f_AreaName_old);
        }
    }
}
