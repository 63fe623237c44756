/*
 * Adds ability unlock data to Item_t_baby_study3: male and female formula IDs, male and female
 * unlock texts, an item reward and an email value.
 */
using UnityEngine;


public partial class Item_t_baby_study3
{
	public uint f_AbilityValue;
	public string f_FormulaID_M;
	public string f_FormulaID_F;
	public string f_UnlockDesc_M_old;
	public string f_UnlockDesc_F_old;
	public string f_ItemReward;
	public uint f_IsEmail;
	public string f_UnlockDesc_M { get { return Localization.Get(f_UnlockDesc_M_old); } }
	public string f_UnlockDesc_F { get { return Localization.Get(f_UnlockDesc_F_old); } }
}
