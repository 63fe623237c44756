using System;
using UnityEngine;
using Common;

/// <summary>
/// Sound rows giving a sound name and type for each id.
/// </summary>
[Serializable]
public class Item_t_soundlist
{
	///<summary>
	///音效ID
	///</summary>
	public uint f_SoundID;

	///<summary>
	///音效名称
	///</summary>
	public string f_Sound;

	///<summary>
	///音效分类
	///</summary>
	public uint f_SoundType;
}
