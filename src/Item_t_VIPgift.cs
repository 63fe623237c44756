/*
 * Holds one serializable row of VIP gift data; f_GiftName gets its display text by passing
 * f_GiftName_old to Localization.Get on every read, so no translated text is stored.
 */
using UnityEngine;
 
[System.Serializable]
public class Item_t_VIPgift
{
	public uint f_VIPLevel;
	public string f_GiftName_old;  //tag_多语言
	public uint f_GiftRechage;
	public uint f_GiftOpen;
	public string f_GiftDiscount;
	public string f_GiftPrice;
	public string f_GiftStressMan;
	public string f_GiftBasicMan;
	public string f_GiftContentMan;
	public string f_GiftStressWoman;
	public string f_GiftBasicWoman;
	public string f_GiftContentWoman;
	   
	   //得到多语言对应字段
    public string f_GiftName{  
        get{
            return Localization.Get(f_GiftName_old);
        }
    }
}
