using System;
using Common;

/// <summary>
/// One starlight-theatre album.
/// </summary>
[Serializable]
public class Item_t_perform_album
{
	public uint f_AlbumID;
}
