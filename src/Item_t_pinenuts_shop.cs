using System;
using System.Collections.Generic;
using Common;

/// <summary>
/// The pine-nut shop settings: its currency, how long it stays open and when its reminder shows
/// (seconds after opening), and for the n-th refresh of a day the refresh kind (1 free,
/// 2 currency, 3 advert) and price ('|'-separated in f_FreshType / f_FreshPrice).
/// </summary>
[Serializable]
public class Item_t_pinenuts_shop
{
	[NonSerialized]
	private List<uint> freshType = null;
	[NonSerialized]
	private List<uint> freshPrice = null;

	public uint f_ID;
	public uint f_Currency;
	public uint f_OpenTime;
	public uint f_PointTime;
	public string f_FreshType;
	public string f_FreshPrice;

	public List<uint> FreshType
	{
		get { return freshType ?? (freshType = Parse(f_FreshType)); }
	}

	public List<uint> FreshPrice
	{
		get { return freshPrice ?? (freshPrice = Parse(f_FreshPrice)); }
	}

	private static List<uint> Parse(string s)
	{
		List<uint> list = new List<uint>();
		if (!string.IsNullOrEmpty(s))
		{
			foreach (string part in s.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
			{
				uint v;
				uint.TryParse(part, out v);
				list.Add(v);
			}
		}
		return list;
	}
}
