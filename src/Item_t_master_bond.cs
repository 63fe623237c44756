/*
 * Serializable row tying a bond value to separate male and female reward strings; the name is
 * localized on read.
 */
using System;
using UnityEngine;

[Serializable]
public class Item_t_master_bond
{
    //羁绊ID
	public uint f_BondId;					
    //羁绊名称
    public string f_BondName_old;
    public string f_BondName { get { return Localization.Get(f_BondName_old); } }
    //羁绊值
    public uint f_BondVal;					
    //师长奖励
    public string f_MaleReward;					
    //师尊奖励
    public string f_FemaleReward;					
}
