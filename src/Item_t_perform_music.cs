using System;
using UnityEngine;
using Common;

/// <summary>
/// Music rows; the award columns are raw strings that the caller parses.
/// </summary>
[Serializable]
public class Item_t_perform_music
{
	///<summary>
	///所属专辑ID
	///</summary>
	public uint f_AlbumID;

	///<summary>
	///歌曲编号
	///</summary>
	public ushort f_MusicIndex;

	///<summary>
	///歌曲ID
	///</summary>
	public uint f_MusicID;

	///<summary>
	///音乐模式
	///</summary>
	public byte f_MusicMode;

	///<summary>
	///歌曲显示星级
	///</summary>
	public byte f_MusicStar;

	///<summary>
	///初次奖励
	///</summary>
	public string f_FirstAward;

	///<summary>
	///重复通关奖励多少
	///</summary>
	public string f_Award;

	///<summary>
	///歌曲难度说明
	///</summary>
	public string f_DifficultText_old;

	/// <summary>
	/// The _old field holds the localization key, and this getter turns it into display text.
	/// </summary>
	public string f_DifficultText
	{
		get
		{
			return Localization.Get(f_DifficultText_old);
		}
	}

	///<summary>
	///单曲难度展示星级
	///</summary>
	public byte f_DifficultStar;
}
