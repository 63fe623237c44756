using System;
using UnityEngine;
using Common;

/// <summary>
/// Rows keyed by order and message type, each with a localized text.
/// </summary>
[Serializable]
public class Item_t_partyisland_state_beg
{
	///<summary>
	///序号
	///</summary>
	public uint f_OrderId;

	///<summary>
	///消息类型
	///</summary>
	public uint f_MsgType;

	///<summary>
	///消息文字
	///</summary>
	public string f_MsgText_old;

	public string f_MsgText
	{
		get
		{
			return Localization.Get(f_MsgText_old);
		}
	}
}
