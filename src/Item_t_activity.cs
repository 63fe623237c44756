using System;
using Common;

/// <summary>
/// One activity row: its id, type, open window and texts.
/// </summary>
[Serializable]
public class Item_t_activity
{
	public uint f_ID;
}
