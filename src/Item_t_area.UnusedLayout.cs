/*
 * Serializable area row layout with uint ids and string name key, app id, app key, location photo
 * and BGM fields.
 */
using UnityEngine;

[System.Serializable]
public class Item_t_area { 
	public uint f_ID;
	public uint f_AreaId;
	public string f_AreaName_old;
	public string f_App_Id;
	public string f_App_Key;
	public uint f_Characters;
	public string f_LocationPhoto;
	public string f_BGM;
}
