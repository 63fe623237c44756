using System;
using UnityEngine;
using Common;

/// <summary>
/// Quest-condition rows linking a localized name to an event id.
/// </summary>
[Serializable]
public class Item_t_quest_condition
{
	///<summary>
	///ID
	///</summary>
	public uint f_ItemId;

	///<summary>
	///条件名称
	///</summary>
	public string f_ItemName_old;

	public string f_ItemName
	{
		get
		{
			return Localization.Get(f_ItemName_old);
		}
	}

	///<summary>
	///关联事件
	///</summary>
	public uint f_Event;
}
