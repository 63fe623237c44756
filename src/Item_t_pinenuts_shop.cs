using System;
using Common;

/// <summary>
/// One pine-nut shop entry.
/// </summary>
[Serializable]
public class Item_t_pinenuts_shop
{
	public uint f_ID;
}
