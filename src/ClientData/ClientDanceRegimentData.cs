/*
 * Plain data holders for the dance group views. They cover a player shown in the group scene,
 * selectable wrappers for titles and members, a feast progress snapshot, and the current god and
 * stage of a feast with checks against a new god, stage or the god's last stage.
 */
using UnityEngine;
using System.Collections.Generic;
using ClientData;
using JallaRa;
using UnityEngine.Events;

namespace ClientData {
    /// <summary>
    /// 单个舞团info
    /// </summary>
    public class DanceGroupPlayer
    {
        public Sex_Type           sexType         = Sex_Type.Both;                // 性别
        public uint               roleId          = 0;                            // 人物ID
        public string               roleName;                                       // 人物姓名
        /// <summary>
        /// Filled by AllDGPlayerList with the item IDs of the local player's equipped clothes.
        /// </summary>
        public List<uint>           equipIdList     = new List<uint>();             // 装备Id列表
        public ushort               roleLevel       = 0;                            // 人物等级
        public ushort               roleVipLevel    = 0;                            // VIP等级
        public byte                 modelIndex      = 0;                            // 对应的模型
        public Vector3            spwanPosition   = new Vector3();                // 出生地方

    }

    /// <summary>
    /// 自由编辑头衔
    /// </summary>
    public class RedefineDanceGroupTitle
    {
        public bool                 isSelect        = false;                        // 是否选中
        /// <summary>
        /// GetTitleList sets it only on the final title.
        /// </summary>
        public bool                 isLastItem      = false;                        // 是否末尾节点
        public DanceGroupTitle      titleInfo       = new DanceGroupTitle();        // 头衔
    }

    /// <summary>
    /// 重新定义舞团成员
    /// </summary>
    public class RedefineDanceGroupMember
    {
        public bool                 isSelect        = false;                        // 是否选中
        public DanceGroupMember     memberInfo      = new DanceGroupMember();       // 成员
        public string               danceGroupName  = "";                           // 舞团名字
    }

    /// <summary>
    /// Holds the stage, current value and target of a feast. A stage change in the sync push sets
    /// currVal to targetVal.
    /// </summary>
    public class GodFetaSettlement
    {
        public uint targetVal = 0;                                              // 目标值
        public uint currVal = 0;                                                // 当前值
        public ushort stageId = 0;                                              // 阶段
    }

    public class GodFeteStart
    {
        public uint stageId = 0;
        public uint godId = 0;

        // 检测当前神明的关卡是不是最后一个
        public bool CheckIsCurrGodLastStage()
        {
            // True only when stageId equals the last entry of the god's parsed stage list. With
            // the list [11, 12, 13], stage 13 gives true and stage 12 false. A missing god row or
            // list gives false.
            Item_t_god itemGod = Config_t_god.Singleton.GetConfig(godId);
            if (null != itemGod)
            {
                uint[] stageListId = GameHelper.ParseUIntArray(itemGod.f_SacrificeStageID);
                if (null != stageListId)
                {
                    for (int i = 0, iCnt = stageListId.Length; i < iCnt; ++i)
                    {
                        if (stageId == stageListId[i])
                        {
                            if (i == iCnt - 1)
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// True when the given god differs from the stored one.
        /// </summary>
        public bool CheckIsNewGod(uint _godId)
        {
            return godId != _godId;
        }

        public bool CheckIsNewStage(uint _stageId)
        {
            return stageId != _stageId;
        }

        public void RefresnData(uint _godId, uint _stageId)
        {
            godId = _godId;
            stageId = _stageId;
        }
    }
}
