/*
 * Routes the server's achievement and title replies on the client. RegMsgConstruct pairs seven
 * GameMsgType values with their message classes' CreateMsg factories in the shared CGameClient
 * msgMap. ContainsMsgProcesser claims message ids by their high byte, and DispatchMsg hands each
 * built message to the matching public Action field. Callers subscribe by assigning those fields;
 * a field left null means messages of that type are dropped without notice.
 */
namespace JallaRa.Network
{
    using JallaRa.Network.Utility;
    using System;

    /// <summary>
    /// Each Action field is one callback per message type. Assigning with = replaces any earlier
    /// subscriber, while += chains several.
    /// </summary>
    public class AchievementProgresser : IMsgProcesser
    {
        public Action<GameMsg_S2C_GetAchievementListRes> SyncAchievementListHandler;
        public Action<GameMsg_S2C_GetAchievementRewardRes> GetAchievementRewardReHandler;
        public Action<GameMsg_S2C_UpdateAchieveStatisticsRes> UpdateAchieveStatisticsHandler;
        public Action<GameMsg_S2C_EquipTitleRes> OnEquipTitleRes;
        public Action<GameMsg_S2C_UpdateTitleRes> OnUpdateTitleRes;
        public Action<GameMsg_S2C_GetFinishAchievementRewardRes> OnGetFinishAchievementRewardRes;
        public Action<GameMsg_S2C_UpdateAchieveState> UpdateAchievementStateHandler;

        /// <summary>
        /// Registers through the CGameClient singleton, so it acts on the one global msgMap that
        /// other processers also use.
        /// </summary>
        public void RegMsgConstruct()
        {
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetAchievementListRes, new MsgMap.MsgConstruct(GameMsg_S2C_GetAchievementListRes.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetAchievementRewardRes, new MsgMap.MsgConstruct(GameMsg_S2C_GetAchievementRewardRes.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_UpdateAchieveStatisticsRes, new MsgMap.MsgConstruct(GameMsg_S2C_UpdateAchieveStatisticsRes.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_EquipTitleRes, new MsgMap.MsgConstruct(GameMsg_S2C_EquipTitleRes.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_UpdateTitleRes, new MsgMap.MsgConstruct(GameMsg_S2C_UpdateTitleRes.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetFinishAchievementRewardRes, new MsgMap.MsgConstruct(GameMsg_S2C_GetFinishAchievementRewardRes.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_UpdateAchieveState, new MsgMap.MsgConstruct(GameMsg_S2C_UpdateAchieveState.CreateMsg));
        }

        /// <summary>
        /// Claims every id whose high byte is 0x2F, not only the seven registered types. For
        /// example, 0x2F05 masks to 0x2F00 and returns true, while 0x3005 masks to 0x3000 and
        /// returns false.
        /// </summary>
        public bool ContainsMsgProcesser(ushort msgId)
        {
            return (((msgId & 0xff00) == 0x2f00) ? true : false);
        }

        /// <summary>
        /// Checks msg.Type against the seven types in turn, and the first match runs its handler if
        /// one is set.
        /// </summary>
        public void DispatchMsg(GameMsgBase msg)
        {
            if (msg.Type == GameMsgType.MSG_S2C_GetAchievementListRes)
            {
                if (this.SyncAchievementListHandler != null)
                {
                    // The as cast yields null instead of throwing when msg is not of this class,
                    // so a handler can receive null if Type and the object's class disagree.
                    GameMsg_S2C_GetAchievementListRes obj = msg as GameMsg_S2C_GetAchievementListRes;
                    this.SyncAchievementListHandler(obj);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetAchievementRewardRes)
            {
                if (this.GetAchievementRewardReHandler != null)
                {
                    GameMsg_S2C_GetAchievementRewardRes obj = msg as GameMsg_S2C_GetAchievementRewardRes;
                    this.GetAchievementRewardReHandler(obj);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_UpdateAchieveStatisticsRes)
            {
                if (this.UpdateAchieveStatisticsHandler != null)
                {
                    GameMsg_S2C_UpdateAchieveStatisticsRes obj = msg as GameMsg_S2C_UpdateAchieveStatisticsRes;
                    this.UpdateAchieveStatisticsHandler(obj);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_EquipTitleRes)
            {
                if (this.OnEquipTitleRes != null)
                {
                    this.OnEquipTitleRes(msg as GameMsg_S2C_EquipTitleRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_UpdateTitleRes)
            {
                if (this.OnUpdateTitleRes != null)
                {
                    this.OnUpdateTitleRes(msg as GameMsg_S2C_UpdateTitleRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_GetFinishAchievementRewardRes)
            {
                if (this.OnGetFinishAchievementRewardRes != null)
                {
                    this.OnGetFinishAchievementRewardRes(msg as GameMsg_S2C_GetFinishAchievementRewardRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_UpdateAchieveState)
            {
                if (this.UpdateAchievementStateHandler != null)
                {
                    this.UpdateAchievementStateHandler(msg as GameMsg_S2C_UpdateAchieveState);
                }
            }
            else
            {
                // Reached only for types outside the seven. A known type with no handler assigned
                // is skipped without this warning.
                CSingleton<CTrace>.Singleton.warn("AchievementProgresser ingore msg, msg type = {0}, msg id = {1}", new object[] { msg.Type, msg.MsgId });
            }
        }
    }
}
