/*
 * Routes quest traffic between callers and the server through the shared game client's
 * questMsgProgresser. Push handlers for the quest list, daily updates and quest results are stored
 * in processor fields, and RemoveAllTaskPushRegisterMsg clears those three. Request methods pair
 * an outgoing message with a reply callback in its own slot on the processor. Most store the
 * callback first and then send, while SendMsgSubmitQuestByID sends first. SendMsgGetQuestAction is
 * the one request that takes no callback.
 */
using System;

namespace JallaRa
{
    public partial class CClientCore
    {
        /// <summary>
        /// Stores the handler the processor keeps for quest-list pushes, and passing null clears
        /// this slot the same way RemoveAllTaskPushRegisterMsg does.
        /// </summary>
        public void PushMsgQuestListHandle(PushMsgQuestList res)
        {
            CGameClient.Singleton.questMsgProgresser.pushMsgQuestList = res;
        }
        public void PushMsgUpdateQuestDayHandle(PushMsgUpdateQuestDay res)
        {
            CGameClient.Singleton.questMsgProgresser.pushMsgUpdateQuestDay = res;
        }
        public void PushMsgUpdateQuestResHandle(PushMsgUpdateQuestRes res)
        {
            CGameClient.Singleton.questMsgProgresser.pushMsgUpdateQuestRes = res;
        }
        /// <summary>
        /// The caller builds the message. The callback goes into submitQuest, a different slot from
        /// SubmitActQuestRes used by SendMsgSubmitQuestByID, so the two submit paths do not replace
        /// each other's callback.
        /// </summary>
        public void SendMsgSubmitQuest(GameMsg_C2S_SubmitQuest msg, MsgCallbackSubmitQuest res)
        {
            CGameClient.Singleton.questMsgProgresser.submitQuest = res;
            CGameClient.Singleton.net.SendMessage(msg);
        }
        public void SendMsgRandQuest(GameMsg_C2S_RandQuest msg, MsgCallbackRandQuest res)
        {
            CGameClient.Singleton.questMsgProgresser.randQuest = res;
            CGameClient.Singleton.net.SendMessage(msg);
        }
        public void SendMsgDeleteRandQuest(GameMsg_C2S_DeleteRandQuest msg, MsgCallbackDeleteRandQuestRes res)
        {
            CGameClient.Singleton.questMsgProgresser.deleteRandQuest = res;
            CGameClient.Singleton.net.SendMessage(msg);
        }
        public void SendMsgGetQuestReward(GameMsg_C2S_GetQuestReward msg, MsgCallbackGetQuestRewardRes res)
        {
            CGameClient.Singleton.questMsgProgresser.getQuestRewardRes = res;
            CGameClient.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// Sends without touching any processor slot, so no reply callback is registered for quest
        /// actions here.
        /// </summary>
        public void SendMsgGetQuestAction(GameMsg_C2S_QuestAction msg)
        {
            CGameClient.Singleton.net.SendMessage(msg);
        }
        public void SendMsgRandomCoupleQuest(GameMsg_C2S_RandCoupleQuest msg, Action<GameMsg_S2C_RandCoupleQuestRes> res)
        {
            CGameClient.Singleton.questMsgProgresser.randCoupleQuestRes = res;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        public void SendMsgRefreshCoupleQuest(GameMsg_C2S_RefreshCoupleQuest msg, Action<GameMsg_S2C_RefreshCoupleQuestRes> res)
        {
            CGameClient.Singleton.questMsgProgresser.refreshCoupleQuest = res;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        public void SendMsgSuitQuest(GameMsg_C2S_SubmitQuestSuit msg, Action<GameMsg_S2C_SubmitQuestSuitRes> res)
        {
            CGameClient.Singleton.questMsgProgresser.submitQuestSuit = res;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        public void SendMsgGetRewardQuestID(GameMsg_C2S_GetQuestSuitInfo msg, Action<GameMsg_S2C_GetQuestSuitInfoRes> res)
        {
            CGameClient.Singleton.questMsgProgresser.getHasRewardID = res;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// Clears only the three push handlers. Request callbacks such as submitQuest or
        /// getMonthQuestInfoRes keep whatever was last assigned.
        /// </summary>
        public void RemoveAllTaskPushRegisterMsg()
        {
            CGameClient.Singleton.questMsgProgresser.pushMsgQuestList = null;
            CGameClient.Singleton.questMsgProgresser.pushMsgUpdateQuestDay = null;
            CGameClient.Singleton.questMsgProgresser.pushMsgUpdateQuestRes = null;
        }

        /// <summary>
        /// 根据ID提交目标
        /// </summary>
        public void SendMsgSubmitQuestByID(uint questID, System.Action<object> res)
        {
            // Builds the submit request from the ID alone, so every other field of
            // GameMsg_C2S_SubmitQuest keeps the value its parameterless constructor gives it.
            GameMsg_C2S_SubmitQuest msg = new GameMsg_C2S_SubmitQuest();
            msg.m_nQuestID = questID;
            CGameClient.Singleton.net.SendMessage(msg);
            // Here the callback is assigned after the send, the reverse of the order used by the
            // other request methods in this file.
            CGameClient.Singleton.questMsgProgresser.SubmitActQuestRes = res;
        }

        /// <summary>
        /// 获取每月任务信息
        /// </summary>
        public void SendMsgGetMonthlyQuestInfo(GameMsg_C2S_GetMonthQuestInfo msg, Action<GameMsg_S2C_GetMonthQuestInfoRes> res)
        {
            CGameClient.Singleton.questMsgProgresser.getMonthQuestInfoRes = res;
            CGameClient.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// 刷新领取回调
        /// </summary>
        public void SendMsgGetMonthQuestReward(GameMsg_C2S_GetMonthQuestReward msg, Action<GameMsg_S2C_GetMonthQuestRewardRes> res)
        {
            CGameClient.Singleton.questMsgProgresser.getMonthQuestRewardRes = res;
            CGameClient.Singleton.net.SendMessage(msg);
        }
    }
}
