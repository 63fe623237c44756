/*
 * Serializable hatch pool row with schedule strings, flags and reward ids; two properties
 * translate the pool name and description keys through Localization.Get on each read.
 */
using UnityEngine;
 
[System.Serializable]
public class Item_t_spirit_hatch_constant
{
	public uint f_HatchPoolID;
	public string f_HatchPoolName_old;  //tag_多语言
	public ushort f_PoolType;
	/// <summary>
	/// Flags such as f_IsOpen are bytes, not bool, so a stored value can be anything from 0 to 255.
	/// </summary>
	public byte f_IsOpen;
	public string f_HatchStartTime;
	public string f_HatchEndTime;
	public byte f_DefaultTheme;
	public uint f_SpiritTargetTimes;
	public uint f_AimID;
	public uint f_SpiritRewardNum;
	public uint f_RewardHatchID;
	public string f_BackgroundPic;
	public byte f_OpenActivity;
	public string f_ActivityStartTime;
	public string f_ActivityEndTime;
	public string f_Pooldescription_old;  //tag_多语言
	   
	   //得到多语言对应字段
    public string f_HatchPoolName{  
        get{
            return Localization.Get(f_HatchPoolName_old);
        }
    }
    public string f_Pooldescription{  
        get{
            return Localization.Get(f_Pooldescription_old);
        }
    }
}
