/*
 * Routes server messages whose ids share one high byte to three summit-duel response callbacks.
 * ContainsMsgProcesser tests an id against that byte's range, RegMsgConstruct adds a constructor
 * for each of the three types to the shared CGameClient message map, and DispatchMsg casts a
 * message to its class and invokes the matching Action field.
 */
using System;
using UnityEngine;
using JallaRa.Network.Utility;

namespace JallaRa.Network
{
    /// <summary>
    /// The interface members are implemented explicitly, so callers reach them only through an
    /// IMsgProcesser reference.
    /// </summary>
    public class FBNewFuncProgresser : IMsgProcesser
    {
        public Action<GameMsg_S2C_SummitDuel_InfoRes> OnModifySummitDuelInfoRes;
        public Action<GameMsg_S2C_SummitDuel_StartMusicRes> OnModifySummitStartMusicRes;
        public Action<GameMsg_S2C_SummitDuel_GetMusicRankDataRes> OnModifyMusicRankDataRes;

        /// <summary>
        /// Masks off the low byte, so ids 0x3D00 through 0x3DFF match: 0x3D05 &amp; 0xFF00 is
        /// 0x3D00, while 0x3E05 gives 0x3E00 and fails.
        /// </summary>
        bool IMsgProcesser.ContainsMsgProcesser(ushort msgId)
        {
            return (msgId & 0xFF00) == 0x3D00;
        }

        /// <summary>
        /// A known type with a null callback is dropped silently; only unknown types are logged.
        /// Direct casts throw InvalidCastException if a message's class disagrees with its Type.
        /// </summary>
        void IMsgProcesser.DispatchMsg(GameMsgBase msg)
        {
            if(msg.Type == GameMsgType.MSG_S2C_SummitDuel_InfoRes)
            {
                if (OnModifySummitDuelInfoRes != null)
                    OnModifySummitDuelInfoRes((GameMsg_S2C_SummitDuel_InfoRes)msg);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_SummitDuel_StartMusicRes)
            {
                if (OnModifySummitStartMusicRes != null)
                    OnModifySummitStartMusicRes((GameMsg_S2C_SummitDuel_StartMusicRes)msg);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_SummitDuel_GetMusicRanekDataRes)
            {
                if (OnModifyMusicRankDataRes != null)
                    OnModifyMusicRankDataRes((GameMsg_S2C_SummitDuel_GetMusicRankDataRes)msg);
            }
            else
            {
                Debug.LogError("Unknown msg: " + msg.Type.ToString());
            }
        }

        void IMsgProcesser.RegMsgConstruct()
        {
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_SummitDuel_InfoRes, GameMsg_S2C_SummitDuel_InfoRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_SummitDuel_StartMusicRes, GameMsg_S2C_SummitDuel_StartMusicRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_SummitDuel_GetMusicRanekDataRes, GameMsg_S2C_SummitDuel_GetMusicRankDataRes.CreateMsg);
        }
    }
}
