/*
 * Plain serializable row of animation name, sex, ratio and body part.
 */
using UnityEngine;
 
[System.Serializable]
public class Item_t_spirit_skill_animation
{
	public string f_AniName;
	public uint f_Sex;
	public uint f_Ratio;
	public string f_bodyPart;
}
