/*
 * Extra row columns; f_UnlockDesc localizes the key in f_UnlockDesc_old on every read.
 */
using UnityEngine;


public partial class Item_t_baby_study2
{
	public uint f_AbilityValue;
	public string f_AnimCardID;
	public string f_UnlockDesc_old;
	public string f_ItemReward;
	public uint f_IsEmail;
	public string f_UnlockDesc { get { return Localization.Get(f_UnlockDesc_old); } }
}
