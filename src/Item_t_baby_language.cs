/*
 * Partial serializable row whose f_ID keys Config_t_baby_language; it also carries f_Phase.
 */
using UnityEngine;

[System.Serializable]
public partial class Item_t_baby_language { 
	public uint f_ID;
	public uint f_Phase;
}
