using System;
using UnityEngine;
using Common;

/// <summary>
/// A byte role id paired with a score bonus.
/// </summary>
[Serializable]
public class Item_t_perform_assist
{
	///<summary>
	///角色相应ID
	///</summary>
	public byte f_RoleType;

	///<summary>
	///分数加成
	///</summary>
	public uint f_ScoreAddition;
}
