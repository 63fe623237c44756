using System;
using UnityEngine;
using Common;

/// <summary>
/// Collection rows with separate male and female names, equipment and rewards.
/// </summary>
[Serializable]
public class Item_t_pokedex
{
	///<summary>
	///图鉴ID
	///</summary>
	public uint f_PokedexID;

	///<summary>
	///男主图鉴名称
	///</summary>
	public string f_MalePokedexName_old;

	/// <summary>
	/// The key is localized on each access, and the female name below works the same way.
	/// </summary>
	public string f_MalePokedexName
	{
		get
		{
			return Localization.Get(f_MalePokedexName_old);
		}
	}

	///<summary>
	///女主图鉴名称
	///</summary>
	public string f_FemalePokedexName_old;

	public string f_FemalePokedexName
	{
		get
		{
			return Localization.Get(f_FemalePokedexName_old);
		}
	}

	///<summary>
	///图鉴类型：
	///0-配置单品
	///1-物品数量
	///2-a*板子数量
	///3-a,b*板子数量
	///4-图鉴id*数量
	///5-1000个笑容  这个类型是看到指定的表情状态就算已收集 V2.8新增
	///</summary>
	public uint f_PokedexType;

	///<summary>
	///板子排序
	///</summary>
	public uint f_Order;

	///<summary>
	///男主图鉴达成时的图鉴静态装备列表
	///</summary>
	public string f_MaleEquipList;

	///<summary>
	///女主图鉴达成时的图鉴静态装备列表
	///</summary>
	public string f_FemaleEquipList;

	///<summary>
	///角色动作id
	///</summary>
	public string f_action;

	///<summary>
	///男主解锁奖励
	///</summary>
	public string f_RewardMale;

	///<summary>
	///女主解锁奖励
	///</summary>
	public string f_RewardFemale;
}
