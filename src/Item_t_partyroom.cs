using System;
using Common;

/// <summary>
/// One party room.
/// </summary>
[Serializable]
public class Item_t_partyroom
{
	public uint f_ID;
}
