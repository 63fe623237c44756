using System;
using UnityEngine;
using Common;

/// <summary>
/// Encounter rows with a localized name and description and separate male and female rewards.
/// </summary>
[Serializable]
public class Item_t_quest_encounter
{
	///<summary>
	///奇遇事件ID
	///</summary>
	public uint f_ID;

	///<summary>
	///奇遇事件名称
	///</summary>
	public string f_Name_old;

	public string f_Name
	{
		get
		{
			return Localization.Get(f_Name_old);
		}
	}

	///<summary>
	///奇遇事件描述
	///</summary>
	public string f_Describe_old;

	public string f_Describe
	{
		get
		{
			return Localization.Get(f_Describe_old);
		}
	}

	///<summary>
	///奇遇事件类型
	///1商城/书签/背包/缝纫/设置/简称/状态栏/经验条/钱财条/关注条
	///2首页功能实现
	///</summary>
	public uint f_Type;

	///<summary>
	///跳转界面路线
	///</summary>
	public uint f_JumpPanel;

	///<summary>
	///指引图片
	///</summary>
	public uint f_Pattern;

	///<summary>
	///男主奖励
	///</summary>
	public string f_MaleReward;

	///<summary>
	///女主奖励
	///</summary>
	public string f_FemaleReward;
}
