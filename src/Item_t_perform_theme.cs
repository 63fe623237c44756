using System;
using Common;

/// <summary>
/// One starlight-theatre theme.
/// </summary>
[Serializable]
public class Item_t_perform_theme
{
	public uint f_ThemeID;
}
