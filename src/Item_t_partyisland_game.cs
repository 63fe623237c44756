using System;
using System.Text;
using ClientData;
using Common;
using JallaRa.Network.Utility;

/// <summary>
/// One party-island mini game: its name, icon, help page, description and their colours, and
/// the daily hours it is open (f_OpenTime: "HH:mm-HH:mm" windows, '|'-separated; empty means
/// always open).
/// </summary>
[Serializable]
public class Item_t_partyisland_game
{
	public uint f_GameId;
	public string f_GameName;
	public string f_GameIcon;
	public int f_GameHelp;
	public string f_Describe;
	public string f_DescribeColor;
	public string f_NameColor;
	public string f_OpenTime;

	/// <summary>
	/// The open hours as shown to the player ("12:00-13:00 19:00-20:00"); empty when the game is
	/// always open.
	/// </summary>
	public string TimeLimitShow()
	{
		if (string.IsNullOrEmpty(f_OpenTime))
		{
			return string.Empty;
		}
		return f_OpenTime.Replace('|', ' ');
	}

	/// <summary>
	/// True when the server's time of day is inside one of the open windows.
	/// </summary>
	public bool isOpen()
	{
		if (string.IsNullOrEmpty(f_OpenTime))
		{
			return true;
		}
		TimeSpan now = CSingleton<ClientPlayer>.Singleton.CurDtServerTime.TimeOfDay;
		foreach (string window in f_OpenTime.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
		{
			string[] range = window.Split('-');
			TimeSpan begin, end;
			if (range.Length == 2 && TimeSpan.TryParse(range[0], out begin) && TimeSpan.TryParse(range[1], out end)
				&& now >= begin && now <= end)
			{
				return true;
			}
		}
		return false;
	}
}
