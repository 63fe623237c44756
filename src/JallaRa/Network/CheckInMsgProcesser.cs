/*
 * Routes check-in messages from the server to attached handlers, following the same scheme as the
 * chat processor. RegMsgConstruct gives msgMap a factory for each of four message types, and
 * ContainsMsgProcesser claims ids in the 0x1900 block. DispatchMsg casts each known type and
 * invokes its delegate field only when one is set.
 */
using System;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
namespace JallaRa.Network
{
    public class CheckInMsgProcesser : IMsgProcesser
    {
        public CClientCore.PushMsgGetCheckInInfoHandle onPushMsgGetCheckInfoInfo;
        public CClientCore.MsgCallbackCheckInHandle onCheckInCallback;
        public CClientCore.MsgCallbackFillCheckInHandle onFillCheckInCallback;
        /// <summary>
        /// Despite the cumulative naming, this field serves MSG_S2C_CheckIn_GetTargetRewardRes,
        /// cast to GameMsg_S2C_CheckIn_Reward. Likewise, onFillCheckInCallback serves
        /// MSG_S2C_CheckIn_RenewRes.
        /// </summary>
        public CClientCore.MsgCallbackGetCumulativeCheckInHandle onGetCumulativeCheckInCallback;
        public void RegMsgConstruct()
        {
            // 注册广播消息构造器
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(
               GameMsgType.MSG_S2C_GetCheckInInfo,
               new MsgMap.MsgConstruct(GameMsg_S2C_GetCheckInInfo.CreateMsg));

            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(
            GameMsgType.MSG_S2C_CheckIn_ActRes,
            new MsgMap.MsgConstruct(GameMsg_S2C_CheckIn.CreateMsg));

            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(
            GameMsgType.MSG_S2C_CheckIn_RenewRes,
            new MsgMap.MsgConstruct(GameMsg_S2C_FillCheckIn.CreateMsg));

            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(
            GameMsgType.MSG_S2C_CheckIn_GetTargetRewardRes,
            new MsgMap.MsgConstruct(GameMsg_S2C_CheckIn_Reward.CreateMsg));         

        }

        /// <summary>
        /// Claims ids 0x1900 through 0x19FF. For 0x1903, 0x1903 &amp; 0xFF00 is 0x1900, so it is
        /// claimed; 0x0903 gives 0x0900 and falls through to false.
        /// </summary>
        public bool ContainsMsgProcesser(ushort msgId)
        {
            if ((msgId & 0xFF00) == 0x1900)
                return true;

            return false;
        }

        /// <summary>
        /// A type with no branch produces only the warning, and a known type whose handler field is
        /// null produces nothing. A mismatched object reaches its handler as null from the as cast.
        /// </summary>
        public void DispatchMsg(GameMsgBase msg)
        {
            if (msg.Type == GameMsgType.MSG_S2C_GetCheckInInfo)
            {
                GameMsg_S2C_GetCheckInInfo msg_S2C_GetCheckInInfo = msg as GameMsg_S2C_GetCheckInInfo;
                if (onPushMsgGetCheckInfoInfo != null)
                    onPushMsgGetCheckInfoInfo(msg_S2C_GetCheckInInfo);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_CheckIn_ActRes)
            {
                GameMsg_S2C_CheckIn msg_S2C_CheckIn = msg as GameMsg_S2C_CheckIn;
                if (onCheckInCallback != null)
                    onCheckInCallback(msg_S2C_CheckIn);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_CheckIn_RenewRes)
            {
                GameMsg_S2C_FillCheckIn msg_S2C_FillCheckIn = msg as GameMsg_S2C_FillCheckIn;
                if (onFillCheckInCallback != null)
                    onFillCheckInCallback(msg_S2C_FillCheckIn);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_CheckIn_GetTargetRewardRes)
            {
                GameMsg_S2C_CheckIn_Reward msg_S2C_GetCumulativeCheckIn = msg as GameMsg_S2C_CheckIn_Reward;
                if (onGetCumulativeCheckInCallback != null)
                    onGetCumulativeCheckInCallback(msg_S2C_GetCumulativeCheckIn);
            }

            else
            {
                CSingleton<CTrace>.Singleton.warn("CheckInMsgProcesser ingore msg, msg type = {0}, msg id = {1}", msg.Type, msg.MsgId);
            }
        }
    }
}
