using System;
using Common;

/// <summary>
/// One party-island mini game.
/// </summary>
[Serializable]
public class Item_t_partyisland_game
{
	public uint f_GameID;
	public string f_GameName;
}
