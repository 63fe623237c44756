/*
 * Serializable VIP animation row of type, acquisition mode, price, time and resources; f_MaleName
 * and f_FemaleName each translate their own _old key through Localization.Get when read.
 */
using UnityEngine;
 
[System.Serializable]
public class Item_t_vip_animation
{
	public uint f_Index;
	public ushort f_Type;
	public ushort f_AcquisitionMode;
	public uint f_Price;
	public uint f_Time;
	public uint f_VipLevel;
	public string f_Resource;
	public string f_Icon;
	public string f_MaleName_old;  //tag_多语言
	public string f_FemaleName_old;  //tag_多语言
	   
	   //得到多语言对应字段
    public string f_MaleName{  
        get{
            return Localization.Get(f_MaleName_old);
        }
    }
    public string f_FemaleName{  
        get{
            return Localization.Get(f_FemaleName_old);
        }
    }
}
