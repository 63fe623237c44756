using System;
using System.Collections.Generic;
using Common;

/// <summary>
/// The party-room (yacht) settings: rent rates ("currencyType,count,seconds|..." in f_RoomRate, one entry
/// per rent length), the mini-game and cash-gift rewards (currency item lists) and how often
/// they can be played or sent a day.
/// </summary>
[Serializable]
public class Item_t_partyroom
{
	/// <summary>One rent option: its currency (MallCurrencyType), price and how long it lasts in seconds.</summary>
	public class RoomRate
	{
		public byte currencyType;
		public uint count;
		public uint timeliness;
	}

	[NonSerialized]
	private List<RoomRate> listRoomRate = null;

	public uint f_ID;
	public string f_RoomRate;
	public string f_GameRewards;
	public string f_GameRewardsLimit;
	public uint f_GameTimes;
	public string f_CashGift;
	public uint f_CashGiftTimes;

	public List<RoomRate> ListRoomRate
	{
		get
		{
			if (listRoomRate == null)
			{
				listRoomRate = new List<RoomRate>();
				if (!string.IsNullOrEmpty(f_RoomRate))
				{
					foreach (string part in f_RoomRate.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
					{
						string[] kv = part.Split(',');
						RoomRate rate = new RoomRate();
						byte.TryParse(kv[0], out rate.currencyType);
						if (kv.Length > 1)
						{
							uint.TryParse(kv[1], out rate.count);
						}
						if (kv.Length > 2)
						{
							uint.TryParse(kv[2], out rate.timeliness);
						}
						listRoomRate.Add(rate);
					}
				}
			}
			return listRoomRate;
		}
	}
}
