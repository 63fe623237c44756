using System;
using Common;

/// <summary>
/// Settings of a party-island link (match) game: icon names ('|'-separated), play time in seconds, tip price ("itemId,count") and tip limit.
/// </summary>
[Serializable]
public class Item_t_partyisland_gamelink
{
	public uint f_GameID;
	public string f_GameIcons;
	public uint f_GameTime;
	public string f_TipsPrice;
	public uint f_LimitTimes;
}
