/*
 * Routes ranking results from the server to callbacks that callers assign. RegMsgConstruct
 * registers factories on the game client's message map so the two rank result messages can be
 * built. ContainsMsgProcesser claims a message id by its high byte. DispatchMsg then passes each
 * built message to the matching handler field, if one is set.
 */
using System;
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa.Network
{
	/// <summary>
	/// 排行榜
	/// </summary>
    public class RankMsgProgresser : IMsgProcesser
    {
        /// <summary>
        /// Public fields that callers assign; while a field is null, its results are dropped
        /// without any log.
        /// </summary>
        public CClientCore.MsgCallbackGetRankHallHandle getRankHallHandle;
        public CClientCore.MsgCallbackGetRankDatasHandle getRankDatasHandle;

        public void RegMsgConstruct()
        {
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Rank_GetHallResult,
                new MsgMap.MsgConstruct(GameMsg_S2C_GetRankHallResult.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Rank_GetDatasResult,
                new MsgMap.MsgConstruct(GameMsg_S2C_GetRankDatasResult.CreateMsg));
        }

        public bool ContainsMsgProcesser(ushort msgId)
        {
            // The mask keeps only the high byte, so 0x1603 & 0xFF00 = 0x1600 is claimed, while
            // 0x1703 is not.
            if ((msgId & 0xFF00) == 0x1600)
            {
                return true;
            }

            return false;
        }

        public void DispatchMsg(GameMsgBase msg)
        {
            if (GameMsgType.MSG_S2C_Rank_GetHallResult == msg.Type)
            {
                // If the message is not of this type, `as` gives null, and the handler receives
                // null.
                GameMsg_S2C_GetRankHallResult rsp = msg as GameMsg_S2C_GetRankHallResult;
                if (this.getRankHallHandle != null)
                {
                    this.getRankHallHandle(rsp);
                }
            }
            else if (GameMsgType.MSG_S2C_Rank_GetDatasResult == msg.Type)
            {
                GameMsg_S2C_GetRankDatasResult rsp = msg as GameMsg_S2C_GetRankDatasResult;
                if(this.getRankDatasHandle != null)
                {
                    this.getRankDatasHandle(rsp);
                }
            }
            else
            {
                // Other types with an id in the 0x16 range are only logged here.
                CSingleton<CTrace>.Singleton.warn("TaskMsgProcesser ingore msg, msg type = {0}, msg id = {1}",
                    msg.Type, msg.MsgId);
            }
        }
	}

}
