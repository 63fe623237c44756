/*
 * Holds one newsflash row. The label and advertising text are stored as localization keys and
 * turned into text by Localization.Get on each read.
 */
using System;
using UnityEngine;


[System.Serializable]
public class Item_t_newsflash
{
	/// <summary>
	/// This field is public in a serializable class, so Unity stores this texture reference with
	/// the row.
	/// </summary>
	public Texture2D tex2D;

	public uint	f_NewsflashID;
	public string f_Label_old;
    public string f_AdvertisingPicture;
    public ushort f_Link;
	public uint	f_ChooseID;
	public ushort f_SpiritType;
	public uint	f_ActivityID;
	public ushort f_skip;
    public string f_Webpage;
    public string f_UpTime;
    public string f_DownTime;
    public string f_AdvertisingPicShow;

	public string	f_Label
    {
        get
        {
            return Localization.Get(f_Label_old);
        }
    }

	public string f_AdvertisingText_old;
	public string	f_AdvertisingText
    {
        get
        {
            return Localization.Get(f_AdvertisingText_old);
        }
    }

};
