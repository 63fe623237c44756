/*
 * Stores one serializable spirit exchange row; the f_Name property passes the f_Name_old key to
 * Localization.Get each time it is read.
 */
using UnityEngine;
 
[System.Serializable]
public class Item_t_spirit_exchange
{
	public uint f_ExchangeId;
	public string f_ExchangeItem;
	public string f_Name_old;  //tag_多语言
    public uint f_Gender;
	public ushort f_RepeatRefresh;
	public uint f_GoldBellPrice;
	public uint f_DiamondPrice;
	public uint f_RefreshWeight;
	   
	   //得到多语言对应字段
    public string f_Name{  
        get{
            return Localization.Get(f_Name_old);
        }
    }
}
