/*
 * Two reward columns of this row type, both kept as raw strings.
 */
using UnityEngine;


public partial class Item_t_baby_travel_handbook
{
	public string f_RewardOfLight;
	public string f_RewardOfGive;
}
