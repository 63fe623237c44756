/*
 * Constants for the master system, held in one row type: costs, counts, cooldowns, intervals and
 * bonus strings, kept in a ScriptableObject loaded from an asset bundle. Init starts the load;
 * Singleton is set in the callback and is null before that, or if the asset is another type.
 */
using System;
using UnityEngine;
using Common;

/// <summary>
/// Every numeric field is uint, so values range from 0 to 4294967295 and cannot be negative.
/// </summary>
[Serializable]
public class Item_t_master_constant
{
    //描述
	public uint f_Index;					
    //创建师徒花费
    public uint f_MasterCreateCost;					
    //最大收徒个数
    public uint f_MaxDiscipleNum;					
    //开启其他师徒的价格
    public uint f_MasterUnlockCost;					
    //发送师徒邮件的价格
    public uint f_MasterMailCost;					
    //加入师长的冷却时间（按小时计算，如果开放1个自动保护期课初始化为1）
    public uint f_JoinCoolingTime;					
    //离开师长的冷却时间（按小时计算，如果开放1个自动保护期课初始化为1）
    public uint f_LeaveCoolingTime;					
    //师长鼓励师尊
    public uint f_MasterGiveExp;					
    //发送鼓励的间隔时间（单位小时）
    public uint f_MasterGiveTime;					
    //花费钻石修改师长的技能（刷新师长技能使用）
    public uint f_MasteCost;					
    //修改师长的名称花费（师尊专用）
    public uint f_ChangeMasterName;					
    //师长的限制等级
    public uint f_MasterMinLev;					
    //师尊携带送礼的加成系数
    public uint f_CarryGiftBonus;					
    //师长出师后给的属性加成
    public string f_GraduateBonusForMaster;					
    //可邀请可发邀请的师长个数
    public uint f_MasterMaxInviteNum;					
    //师长可收到的最大邀请个数
    public uint f_MaxReceivedNum;					
    //鼓励师尊的经验值
    public uint f_Exp;					
    //自动解散师徒的超时时间（小时为单位）
    public uint f_AutoDismissTimeLimit;					
    //主动解散师徒最大人数
    public uint f_ActiveDismissMaxMember;					
    //解除羁绊所需徒付金
    public uint f_BondMax;					
    //断开链接存在时间
    public uint f_OfflineTime;					
}
public class Config_t_master_constant : ScriptableObject
{
    public Item_t_master_constant[] Array;

    static public Config_t_master_constant Singleton { get; private set; }

    static public void Init()
    {
        // LoadFromBundle is the only code that sets Singleton.
        LoadFromBundle();
    }

    //从AssetBundle中读取数据
    static void LoadFromBundle()
    {
        NormalAssetItem item = new NormalAssetItem("data/t_master_constant.u");
        item.Load(() =>
        {
            // The as cast yields null instead of throwing on a type mismatch.
            Singleton = item.AssetObj as Config_t_master_constant;
            item.Release();
        });
    }
}
