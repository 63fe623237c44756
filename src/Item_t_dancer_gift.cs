/*
 * Describes one serialized dancer gift row with recharge ID, role level, front and next IDs,
 * cooldown, male and female final rewards and models, price strings, art type, picture and
 * localized text.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_dancer_gift
{
	public uint f_ID;
	public uint f_RechargeID;
	public uint f_RoleLevel;
	public uint f_FrontID;
	public uint f_NextID;
	public uint f_CDTime;
	public string f_FinalRewardMale;
	public string f_FinalRewardFemale;
	public string f_PriceDisplay;
	public string f_PriceDiscount;
	public string f_Text_old;
	public ushort f_ArtType;
	public string f_Picture;
	public string f_MaleModel;
	public string f_FemaleModel;
	public string f_Text { get { return Localization.Get(f_Text_old); } }
}
