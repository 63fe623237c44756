/*
 * Routes server-to-client sync messages to listeners held in public delegate fields.
 * RegMsgConstruct registers a CreateMsg factory for each message type with the client singleton's
 * msgMap. ContainsMsgProcesser claims any id whose high byte is 0x2B. DispatchMsg compares the
 * message's Type against each registered type, casts the message, and invokes the matching
 * delegate when one is set. Outside code owns the delegate fields and assigns or combines handlers
 * on them; the class keeps no other state, and each of the 28 registered types has a matching
 * branch in DispatchMsg.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using JallaRa;
using static JallaRa.CClientCore;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa.Network
{
    public class SyncMsgProgresser : IMsgProcesser
    {
        //角色的住宅中的昵称变化的消息
        public NotifyUpdateRoomRoleName updateRoomRoleName;

        //角色的住宅中的等级变化的消息
        public NotifyUpdateRoomRoleLevel updateRoomRoleLevel;

        //其他角色的装备实时同步消息
        public PushMsgRefreshItemForOther refreshItemForOther;
        //角色职位改变消息
        public PushMsgRoleVIPInfoChangedNew roleVIPInfoChangedNew;
        /// <summary>
        /// Invoked by DispatchMsg with a MSG_S2C_SyncSpriteRefreshPoint message cast to
        /// GameMsg_S2C_SyncSpriteRefreshPoint; while the field is null the message is skipped
        /// silently.
        /// </summary>
        public NotifySpriteRefreshPoint spriteRefreshPoint;
        /// <summary>
        /// Receives MSG_S2C_SyncSpriteRefreshPointState messages, cast to the class of the same
        /// name.
        /// </summary>
        public NotifySpriteRefreshPointState spriteRefreshPointState;
        /// <summary>
        /// Receives MSG_S2C_SyncSpriteInfo messages, cast to GameMsg_S2C_SyncSpriteInfo.
        /// </summary>
        public NotifySpriteInfo spriteInfo;
        //舞团改名回包
        public UpdateDanceGroupName UpdateDanceGroupName;

        /// <summary>
        /// Receives MSG_S2C_SyncSpriteStarSkill messages as GameMsg_S2C_SyncSpriteStarSkill,
        /// although the field name says using star skill.
        /// </summary>
        public NotifySpriteUsingStarSkill spriteUsingStarSkill;
        /// <summary>
        /// Bound to MSG_S2C_NotifyRoleTitleChanged, whose registered factory and cast both use
        /// GameMsg_S2C_NotifyEquipedTitle. The id and class names differ, so a change to one must
        /// be matched in both RegMsgConstruct and DispatchMsg.
        /// </summary>
        public Action<GameMsg_S2C_NotifyEquipedTitle> equipedTitle;

        /// <summary>
        /// Each of the four GodBless delegates matches exactly one GodBless message type, and each
        /// is invoked only for its own type.
        /// </summary>
        public Action<GameMsg_S2C_GodBless_SyncInfo> godBlessSyncInfo;
        /// <summary>
        /// The message id is GodBless_SyncClose, but the class it is built as and cast to is
        /// GameMsg_S2C_GodBless_SyncClosed.
        /// </summary>
        public Action<GameMsg_S2C_GodBless_SyncClosed> godBlessSyncClose;
        public Action<GameMsg_S2C_GodBless_SyncJoin> godBlessSyncJoin;
        public Action<GameMsg_S2C_GodBless_SyncCancel> godBlessSyncCancel;
        //在线玩家的手套广播
        public Action<GameMsg_S2C_UpdateEquipedRing> OnUpdateEquipedRing;
        //在线玩家的手套ESB信息
        public Action<GameMsg_S2C_UpdateEquipedRingEffect> OnUpdateEquipedRingEffect;
        /// <summary>
        /// Receives MSG_S2C_UpdateCarriedBaby messages; a plain Action, so += adds listeners and =
        /// replaces every listener already attached.
        /// </summary>
        public Action<GameMsg_S2C_UpdateCarriedBaby> updateCarriedBaby;

        /// <summary>
        /// Receives MSG_S2C_NotifyThrowSoap messages as GameMsg_S2C_NotifyThrowSoap.
        /// </summary>
        public Action<GameMsg_S2C_NotifyThrowSoap> notifyThrowSoap;

        /// <summary>
        /// The firework refresh-point sync and the light-firework notice are separate message types
        /// with separate handlers.
        /// </summary>
        public Action<GameMsg_S2C_SyncFireworkRefreshPoint> syncFireworkRefreshPoint;
        public Action<GameMsg_S2C_NotifyLightFirework> notifyLightFirework;
        /// <summary>
        /// Receives MSG_S2C_SyncTaikoInfo messages as GameMsg_S2C_SyncTaikoInfo.
        /// </summary>
        public Action<GameMsg_S2C_SyncTaikoInfo> syncTaikoInfo;
        // 刷新玩家Name颜色
        public Action<GameMsg_S2C_UpdateNameColor> notifyNameEffectChange;

        /// <summary>
        /// Bound to MSG_S2C_SyncSpriteDestroy, cast to GameMsg_S2C_SyncSpriteDestroy.
        /// </summary>
        public Action<GameMsg_S2C_SyncSpriteDestroy> notifyDestroySpirit;
        /// <summary>
        /// These two take the SyncRefreshGather and SyncRefreshGatherPointState messages
        /// respectively.
        /// </summary>
        public Action<GameMsg_S2C_SyncRefreshGather> notifySpiritCityRefreshGather;
        public Action<GameMsg_S2C_SyncRefreshGatherPointState> notifySpiritCityRefreshGatherPointState;

        /// <summary>
        /// Max, current and total magnificence arrive as three separate message types; each branch
        /// in DispatchMsg invokes only its own handler, so a listener that needs all three values
        /// must subscribe to each delegate.
        /// </summary>
        public Action<GameMsg_S2C_UpdateMaxClothMagnificence>updateMaxClothMagnificence;

        public Action<GameMsg_S2C_UpdateCurClothMagnificence> updateCurClothMagnificence;

        public Action<GameMsg_S2C_UpdateTotalClothMagnificence> updateTotalClothMagnificence;

        public void RegMsgConstruct()
        {
            // Each call pairs a GameMsgType with the static CreateMsg of the class DispatchMsg
            // later casts to. If a pairing here and the cast there disagree, the as cast yields
            // null and the handler receives null instead of the message.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_UpdateRoleName, GameMsg_S2C_UpdateRoleName.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_UpdateRoleLevel, GameMsg_S2C_UpdateRoleLevel.CreateMsg);

            // The id carries a New suffix but the class does not, and the next line does the same
            // for the VIP-info message; DispatchMsg casts to these same classes.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_RefreshItemForOtherNew, GameMsg_S2C_RefreshItemForOther.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_NotifyRoleVIPInfoChangedNew,GameMsg_S2C_NotifyRoleVIPInfoChanged.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_SyncSpriteRefreshPoint, GameMsg_S2C_SyncSpriteRefreshPoint.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_SyncSpriteRefreshPointState, GameMsg_S2C_SyncSpriteRefreshPointState.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_SyncSpriteInfo, GameMsg_S2C_SyncSpriteInfo.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_SyncSpriteStarSkill, GameMsg_S2C_SyncSpriteStarSkill.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_UpdateDanceGroupName, GameMsg_S2C_UpdateDanceGroupName.CreateMsg);
            // The title-changed id is paired with the equipped-title class; DispatchMsg uses the
            // same pairing.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_NotifyRoleTitleChanged, GameMsg_S2C_NotifyEquipedTitle.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GodBless_SyncInfo, GameMsg_S2C_GodBless_SyncInfo.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GodBless_SyncClose, GameMsg_S2C_GodBless_SyncClosed.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GodBless_SyncJoin, GameMsg_S2C_GodBless_SyncJoin.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GodBless_SyncCancel, GameMsg_S2C_GodBless_SyncCancel.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_UpdateEquipedRing, GameMsg_S2C_UpdateEquipedRing.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_UpdateEquipedRingEffect, GameMsg_S2C_UpdateEquipedRingEffect.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_UpdateCarriedBaby, GameMsg_S2C_UpdateCarriedBaby.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_NotifyThrowSoap, GameMsg_S2C_NotifyThrowSoap.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_SyncFireworkRefreshPoint, GameMsg_S2C_SyncFireworkRefreshPoint.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_NotifyLightFirework, GameMsg_S2C_NotifyLightFirework.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_SyncTaikoInfo, GameMsg_S2C_SyncTaikoInfo.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_UpdateNameColor, GameMsg_S2C_UpdateNameColor.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_SyncSpriteDestroy, GameMsg_S2C_SyncSpriteDestroy.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_SyncRefreshGather, GameMsg_S2C_SyncRefreshGather.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_SyncRefreshGatherPointState, GameMsg_S2C_SyncRefreshGatherPointState.CreateMsg);
            // The three magnificence types close the list; adding a sync type means a registration
            // here, a delegate field, and a branch in DispatchMsg.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_UpdateMaxClothMagnificence, GameMsg_S2C_UpdateMaxClothMagnificence.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_UpdateCurClothMagnificence, GameMsg_S2C_UpdateCurClothMagnificence.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_UpdateTotalClothMagnificence, GameMsg_S2C_UpdateTotalClothMagnificence.CreateMsg);
        }

        //优化：使用位操作与判断替换数组的包含方法
        //sync的范围为0x2b00～2bff
        public bool ContainsMsgProcesser(ushort msgId)
        {
            // Masking with 0xFF00 keeps only the high byte: 0x2B17 becomes 0x2B00 and is claimed,
            // while 0x2C05 becomes 0x2C00 and is refused. All 256 ids from 0x2B00 to 0x2BFF pass,
            // including ids with no branch in DispatchMsg; such a message, if dispatched here,
            // reaches the warning branch.
            ushort forMsgRange = (ushort)(msgId & 0xFF00);
            //Sync消息的前缀码
            const ushort Sync_Const = 0x2B00;

            // One comparison against the prefix decides the result; the id's low byte is never
            // examined.
            if (forMsgRange == Sync_Const)
            {
                return true;
            }
            
            return false;
        }

        public void DispatchMsg(GameMsgBase msg)
        {
            // Branches are tried top to bottom and the first match wins. Each one tests the
            // message's Type field rather than its runtime class, then converts with as.
            if (msg.Type == GameMsgType.MSG_S2C_UpdateRoleName)
            {
                // If msg is not actually a GameMsg_S2C_UpdateRoleName, as yields null rather than
                // throwing, and the handler is invoked with null.
                GameMsg_S2C_UpdateRoleName tmp = msg as GameMsg_S2C_UpdateRoleName;
                // The null check skips the message when no handler is attached; a delegate
                // combined with += calls every attached handler in the order it was added.
                if (updateRoomRoleName != null)
                {
                    updateRoomRoleName(tmp);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_UpdateRoleLevel)
            {
                GameMsg_S2C_UpdateRoleLevel tmp = msg as GameMsg_S2C_UpdateRoleLevel;
                if (updateRoomRoleLevel != null)
                {
                    updateRoomRoleLevel(tmp);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_RefreshItemForOtherNew)
            {
                // Cast to the class paired with the New id in RegMsgConstruct.
                GameMsg_S2C_RefreshItemForOther tmp = msg as GameMsg_S2C_RefreshItemForOther;
                if (refreshItemForOther != null)
                {
                    refreshItemForOther(tmp);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_NotifyRoleVIPInfoChangedNew)
            {
                GameMsg_S2C_NotifyRoleVIPInfoChanged tmp = msg as GameMsg_S2C_NotifyRoleVIPInfoChanged;
                if (roleVIPInfoChangedNew != null)
                {
                    roleVIPInfoChangedNew(tmp);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_SyncSpriteRefreshPoint)
            {
                GameMsg_S2C_SyncSpriteRefreshPoint tmp = msg as GameMsg_S2C_SyncSpriteRefreshPoint;
                if (spriteRefreshPoint != null)
                {
                    spriteRefreshPoint(tmp);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_SyncSpriteRefreshPointState)
            {
                GameMsg_S2C_SyncSpriteRefreshPointState tmp = msg as GameMsg_S2C_SyncSpriteRefreshPointState;
                if (spriteRefreshPointState != null)
                {
                    spriteRefreshPointState(tmp);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_SyncSpriteInfo)
            {
                GameMsg_S2C_SyncSpriteInfo tmp = msg as GameMsg_S2C_SyncSpriteInfo;
                if (spriteInfo != null)
                {
                    spriteInfo(tmp);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_UpdateDanceGroupName)
            {
                // The field and its delegate type share the name UpdateDanceGroupName; inside this
                // class the simple name resolves to the field, so this checks and invokes the
                // assigned handler.
                GameMsg_S2C_UpdateDanceGroupName tmp = msg as GameMsg_S2C_UpdateDanceGroupName;
                if (UpdateDanceGroupName != null)
                {
                    UpdateDanceGroupName(tmp);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_SyncSpriteStarSkill)
            {
                GameMsg_S2C_SyncSpriteStarSkill tmp = msg as GameMsg_S2C_SyncSpriteStarSkill;
                if (spriteUsingStarSkill != null)
                {
                    spriteUsingStarSkill(tmp);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_NotifyRoleTitleChanged)
            {
                // From here on the cast result is passed straight to the handler without a local;
                // the behavior matches the branches above, including null on a mismatched class.
                if (equipedTitle != null)
                {
                    equipedTitle(msg as GameMsg_S2C_NotifyEquipedTitle);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GodBless_SyncInfo)
            {
                if (godBlessSyncInfo != null)
                {
                    godBlessSyncInfo(msg as GameMsg_S2C_GodBless_SyncInfo);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GodBless_SyncClose)
            {
                // The id says SyncClose while the cast uses the SyncClosed class, matching the
                // registration.
                if (godBlessSyncClose != null)
                {
                    godBlessSyncClose(msg as GameMsg_S2C_GodBless_SyncClosed);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GodBless_SyncJoin)
            {
                if (godBlessSyncJoin != null)
                {
                    godBlessSyncJoin(msg as GameMsg_S2C_GodBless_SyncJoin);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GodBless_SyncCancel)
            {
                if (godBlessSyncCancel != null)
                {
                    godBlessSyncCancel(msg as GameMsg_S2C_GodBless_SyncCancel);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_UpdateEquipedRing)
            {
                // The ring and ring-effect handlers use an On prefix but behave like every other
                // delegate here.
                if (OnUpdateEquipedRing != null)
                {
                    OnUpdateEquipedRing(msg as GameMsg_S2C_UpdateEquipedRing);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_UpdateEquipedRingEffect)
            {
                if (OnUpdateEquipedRingEffect != null)
                {
                    OnUpdateEquipedRingEffect(msg as GameMsg_S2C_UpdateEquipedRingEffect);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_UpdateCarriedBaby)
            {
                if (updateCarriedBaby != null)
                {
                    updateCarriedBaby(msg as GameMsg_S2C_UpdateCarriedBaby);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_NotifyThrowSoap)
            {
                if (notifyThrowSoap != null)
                {
                    notifyThrowSoap(msg as GameMsg_S2C_NotifyThrowSoap);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_SyncFireworkRefreshPoint)
            {
                if (syncFireworkRefreshPoint != null)
                {
                    syncFireworkRefreshPoint(msg as GameMsg_S2C_SyncFireworkRefreshPoint);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_NotifyLightFirework)
            {
                if (notifyLightFirework != null)
                {
                    notifyLightFirework(msg as GameMsg_S2C_NotifyLightFirework);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_SyncTaikoInfo)
            {
                if (syncTaikoInfo != null)
                {
                    syncTaikoInfo(msg as GameMsg_S2C_SyncTaikoInfo);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_UpdateNameColor)
            {
                // The name-color message goes to notifyNameEffectChange, whose name differs from
                // the message's own name.
                if (notifyNameEffectChange != null)
                {
                    notifyNameEffectChange(msg as GameMsg_S2C_UpdateNameColor);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_SyncSpriteDestroy)
            {
                // The destroy message goes to notifyDestroySpirit, spelled Spirit, while the
                // message class says Sprite.
                if (notifyDestroySpirit != null)
                {
                    notifyDestroySpirit(msg as GameMsg_S2C_SyncSpriteDestroy);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_SyncRefreshGather)
            {
                if (notifySpiritCityRefreshGather != null)
                {
                    notifySpiritCityRefreshGather(msg as GameMsg_S2C_SyncRefreshGather);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_SyncRefreshGatherPointState)
            {
                if (notifySpiritCityRefreshGatherPointState != null)
                {
                    notifySpiritCityRefreshGatherPointState(msg as GameMsg_S2C_SyncRefreshGatherPointState);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_UpdateMaxClothMagnificence)
            {
                // Each magnificence branch forwards only its own message; none of the three
                // updates another's handler.
                if (updateMaxClothMagnificence != null)
                {
                    updateMaxClothMagnificence(msg as GameMsg_S2C_UpdateMaxClothMagnificence);

                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_UpdateCurClothMagnificence)
            {
                if (updateCurClothMagnificence != null)
                {
                    updateCurClothMagnificence(msg as GameMsg_S2C_UpdateCurClothMagnificence);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_UpdateTotalClothMagnificence)
            {
                if (updateTotalClothMagnificence != null)
                {
                    updateTotalClothMagnificence(msg as GameMsg_S2C_UpdateTotalClothMagnificence);
                }
            }
            else
            {
                // Reached for any Type without a branch: the message is logged with its Type and
                // MsgId through the CTrace singleton and then dropped, and no handler runs.
                CSingleton<CTrace>.Singleton.warn(
                    "SyncMsgProgresser ingore msg, msg type = {0}, msg id = {1}", msg.Type, msg.MsgId);
            }
        }
    }
}
