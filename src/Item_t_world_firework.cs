/*
 * Serializable firework row; f_Name resolves f_Name_old through Localization.Get on read, and
 * f_Quality is a byte from 0 to 255.
 */
using UnityEngine;
 
[System.Serializable]
public class Item_t_world_firework
{
	public uint f_FireworkID;
	public string f_Name_old;  //tag_多语言
	public string f_Resources;
	public byte f_Quality;
	public string f_Reward;
	   
	   //得到多语言对应字段
    public string f_Name{  
        get{
            return Localization.Get(f_Name_old);
        }
    }
}
