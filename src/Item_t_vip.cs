/*
 * Serializable VIP level row made only of plain fields: a growth value, M and F reward strings,
 * capacity and count limits, gain values and cosmetic settings, with no localized text.
 */
using UnityEngine;
 
[System.Serializable]
public class Item_t_vip
{
	public uint f_VIP;
	public uint f_GrowthValue;
	public string f_VIPRewardM;
	public string f_VIPRewardF;
	public string f_DailyRewardM;
	public string f_DailyRewardF;
	public uint f_BagCapacity;
	public uint f_FriendNum;
	public uint f_PhotoNum;
	public uint f_EnergyBuyNum;
	public uint f_RandomTaskNum;
	public uint f_GoldGain;
	public uint f_EXPGain;
	/// <summary>
	/// From here many limits are ushort, so they hold at most 65535, while the uint fields above
	/// can go much higher.
	/// </summary>
	public ushort f_UpgradeNotice;
	public ushort f_OnlinePrompt;
	public string f_RoomAction;
	public string f_ShowAction;
	public string f_ShowEffect;
	public ushort f_VIPRoom;
	public string f_BigHornEffect;
	public ushort f_EnterFullChannel;
	public ushort f_FashionCollocationNum;
	public ushort f_BuildingNumOfDance;
	public ushort f_CultureNumOfDanceTree;
	public ushort f_CleanNumOfDanceHotSpring;
	public ushort f_ThrowNoapNum;
	public ushort f_PickUpNoapNum;
	public ushort f_BuildStageNum;
	public ushort f_RefreshNumOfWishPoolExchange;
	public ushort f_RefreshNumOfSpiritExchange;
	public ushort f_RefreshNumOfStarCoinExchange;
	public ushort f_SacrificeBuyNum;
	public ushort f_RefreshNumOfSpiritExchange_Free;
	public ushort f_ActivityShopExchange;
	public ushort f_ActivityShopExchange_Free;
	public string f_Beautify_Card;
	public string f_Beautify_Bubble;
	/// <summary>
	/// The last three fields return to uint; Unity matches serialized data by name, so renaming any
	/// of them drops its stored value.
	/// </summary>
	public uint f_InvitationTickets;
	public uint f_HomeCoinBuyNum;
	public uint f_FreeAdNum;
}
