/*
 * Routes five VIP-related server messages to delegates that other code assigns. RegMsgConstruct
 * pairs each message type with its CreateMsg factory in the shared msgMap. ContainsMsgProcesser
 * claims ids whose high byte is 0x18. DispatchMsg selects the branch for msg.Type and invokes that
 * branch's delegate if it is set; other types are logged as warnings.
 */
using JallaRa;
using JallaRa.Network.Utility;

namespace JallaRa.Network
{
    public class VIPMsgProgresser : IMsgProcesser
    {
        /// <summary>
        /// Each field is null until assigned elsewhere. DispatchMsg tests for null before calling,
        /// so an unassigned field means its message is ignored.
        /// </summary>
        public System.Action<GameMSG_S2C_UpdateVIPInfo> UpdateVIPInfoHandle;                           //更新VIPInfo
        public System.Action<GameMsg_S2C_VIPLevelUpRewardResult> OnLevelUpRewardReturn;
        public System.Action<GameMsg_S2C_GetVIPDailyRewardResult> OnDailyRewardReturn;
        public System.Action<GameMsg_S2C_SetHideVIPRes> OnSetHideVipReturn;
        public System.Action<GameMsg_S2C_SendVIPGiftReward> SendVIPGiftRewardHandle;

        /// <summary>
        /// Registers exactly the five types that DispatchMsg has branches for; keep the two lists
        /// in step when adding a message.
        /// </summary>
        public void RegMsgConstruct()
        {
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_UpdateVIPInfo, GameMSG_S2C_UpdateVIPInfo.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_VIPLevelUpRewardResult, GameMsg_S2C_VIPLevelUpRewardResult.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetVIPDailyRewardResult, GameMsg_S2C_GetVIPDailyRewardResult.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_SetHideVIPRes, GameMsg_S2C_SetHideVIPRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_SendVIPGiftReward, GameMsg_S2C_SendVIPGiftReward.CreateMsg);
        }

        public bool ContainsMsgProcesser(ushort msgId)
        {
            // For example, 0x1804 & 0xFF00 gives 0x1800 and returns true, while 0x1904 gives
            // 0x1900 and returns false. Every id in 0x1800 to 0x18FF is claimed.
            if ((msgId & 0xFF00) == 0x1800)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Tests msg.Type against each type in turn and stops at the first match. The cast uses as,
        /// so a class mismatch hands the handler null instead of throwing.
        /// </summary>
        public void DispatchMsg(GameMsgBase msg) 
        {
            if (msg.Type == GameMsgType.MSG_S2C_UpdateVIPInfo)
            {
                GameMSG_S2C_UpdateVIPInfo rawMsg = msg as GameMSG_S2C_UpdateVIPInfo;
                if (UpdateVIPInfoHandle != null)
                {
                    UpdateVIPInfoHandle(rawMsg);
                }
            }
             else if (msg.Type == GameMsgType.MSG_S2C_VIPLevelUpRewardResult)
            {
                GameMsg_S2C_VIPLevelUpRewardResult rawMsg = msg as GameMsg_S2C_VIPLevelUpRewardResult;
                if (OnLevelUpRewardReturn != null)
                {
                    OnLevelUpRewardReturn(rawMsg);
                }
            }
             else if (msg.Type == GameMsgType.MSG_S2C_GetVIPDailyRewardResult)
            {
                GameMsg_S2C_GetVIPDailyRewardResult rawMsg = msg as GameMsg_S2C_GetVIPDailyRewardResult;
                if (OnDailyRewardReturn != null)
                {
                    OnDailyRewardReturn(rawMsg);
                }
            }
             else if (msg.Type == GameMsgType.MSG_S2C_SetHideVIPRes)
            {
                GameMsg_S2C_SetHideVIPRes rawMsg = msg as GameMsg_S2C_SetHideVIPRes;
                if (OnSetHideVipReturn != null)
                {
                    OnSetHideVipReturn(rawMsg);
                }
            }
             else if (msg.Type == GameMsgType.MSG_S2C_SendVIPGiftReward)
            {
                GameMsg_S2C_SendVIPGiftReward rawMsg = msg as GameMsg_S2C_SendVIPGiftReward;
                if (SendVIPGiftRewardHandle != null)
                {
                    SendVIPGiftRewardHandle(rawMsg);
                }
             }
            else 
            {
                // Reached for any type without a branch. It logs the type and id and returns, so
                // the message has no further effect.
                CTrace.Singleton.warn("TaskMsgProcesser ingore msg, msg type = {0}, msg id = {1}", msg.Type, msg.MsgId);
            }
        }
    }
}
