using System;
using Common;
using JallaRa;

/// <summary>
/// One starlight-theatre theme: its name key, star count, the level it unlocks at and its
/// albums ('|'-separated album ids in f_AlbumList).
/// </summary>
[Serializable]
public class Item_t_perform_theme
{
	[NonSerialized]
	private uint[] albumIds = null;

	public uint f_ThemeID;
	public string f_ThemeName;
	public int f_ThemeStar;
	public uint f_UnlockLevel;
	public string f_AlbumList;

	public uint[] AlbumIds
	{
		get
		{
			if (albumIds == null)
			{
				albumIds = GameHelper.ParseUIntArray(f_AlbumList);
			}
			return albumIds;
		}
	}
}
