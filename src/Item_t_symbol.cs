/*
 * Serializable symbol row of byte flags, price and due time; f_Name translates f_Name_old through
 * Localization.Get each time it is read.
 */
using UnityEngine;
 
[System.Serializable]
public class Item_t_symbol
{
	public uint f_ID;
	public string f_Name_old;  //tag_多语言
	public ushort f_MaxNum;
	public byte f_bGIF;
	public byte f_bBuy;
	public byte f_Curreney;
	public uint f_Price;
	public uint f_DueTime;
	   
	   //得到多语言对应字段
    public string f_Name{  
        get{
            return Localization.Get(f_Name_old);
        }
    }
}
