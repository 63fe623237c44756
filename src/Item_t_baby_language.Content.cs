/*
 * Adds a description key and its Localization.Get lookup to Item_t_baby_language.
 */
using UnityEngine;


public partial class Item_t_baby_language
{
	public string f_Desc_old;
	public string f_Desc { get { return Localization.Get(f_Desc_old); } }
}
