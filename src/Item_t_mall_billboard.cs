/*
 * Holds one billboard row plus a texture slot.
 */
using System;
using ClientData;
using UnityEngine;
using TFloat = System.Single;
using TString = System.String;
using TUShort = System.UInt16;
using TUInt = System.UInt32;
using Common;
[Serializable]
public class Item_t_mall_billboard {
	/// <summary>
	/// Set at runtime by Config_t_mall_billboard.AddTexture; ContainsTex checks it for null.
	/// </summary>
	public UnityEngine.Texture2D tex2D;
	public TUInt f_BillboardID;
	public TString f_AdvertisingPicture;
	public TUShort f_Link;
	public TUInt f_ChooseID;
	public TUShort f_SpiritType;
	public TString f_UpTime;
	public TString f_DownTime;
}
