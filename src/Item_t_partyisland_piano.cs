using System;
using UnityEngine;
using Common;

/// <summary>
/// Piano rows; f_MusicName is looked up again on every read.
/// </summary>
[Serializable]
public class Item_t_partyisland_piano
{
	///<summary>
	///音乐编号
	///</summary>
	public uint f_MusicID;

	///<summary>
	///音乐名称
	///</summary>
	public string f_MusicName_old;

	public string f_MusicName
	{
		get
		{
			return Localization.Get(f_MusicName_old);
		}
	}

	///<summary>
	///音乐资源
	///</summary>
	public string f_MusicRes;

	///<summary>
	///音乐时长
	///</summary>
	public uint f_Time;
}
