/*
 * Routes quest-related server messages to delegates that other code assigns. RegMsgConstruct pairs
 * each quest response type with its CreateMsg factory in the msgMap reached through
 * CGameClient.Singleton. ContainsMsgProcesser claims message ids by their high byte. DispatchMsg
 * matches a message's Type against a chain of branches and invokes the delegate field for that
 * type. The public delegate fields are the only state; a branch whose field is null drops its
 * message silently, and types with no branch are only logged as warnings.
 */
using System;

namespace JallaRa.Network
{
    using global::JallaRa;
    using JallaRa.Network.Utility;
    /// <summary>
    /// Implements IMsgProcesser and keeps nothing but the public delegate fields below. Each field
    /// may be null, hold one handler, or hold several combined with +=.
    /// </summary>
    public class QuestMsgProgresser : IMsgProcesser
    {

        /// <summary>
        /// These are public delegate fields, so assigning with = replaces every earlier subscriber
        /// while += adds one. A multicast delegate calls its handlers in the order they were added.
        /// </summary>
        public CClientCore.PushMsgQuestList pushMsgQuestList;              //获取任务列表返回
        public CClientCore.PushMsgUpdateQuestDay pushMsgUpdateQuestDay;     //新的一天推送
        public CClientCore.PushMsgUpdateQuestRes pushMsgUpdateQuestRes;    //任务推送
        /// <summary>
        /// Fires for MSG_S2C_SubmitQuestRes, and SubmitActQuestRes fires for the same message right
        /// after it.
        /// </summary>
        public CClientCore.MsgCallbackSubmitQuest submitQuest;                //提交任务返回
        public CClientCore.MsgCallbackRandQuest randQuest;                //每日随机任务
        public CClientCore.MsgCallbackDeleteRandQuestRes deleteRandQuest;            //随机任务转换
        public CClientCore.MsgCallbackGetQuestRewardRes getQuestRewardRes;         //领取宝箱任务奖励
        public Action<GameMsg_S2C_RandCoupleQuestRes> randCoupleQuestRes;    //轮换重复任务
        public Action<GameMsg_S2C_RefreshCoupleQuestRes> refreshCoupleQuest;     //刷新循环任务
        public Action<GameMsg_S2C_SubmitQuestSuitRes> submitQuestSuit;       //勾选任务返回
        public Action<GameMsg_S2C_GetQuestSuitInfoRes> getHasRewardID;         //获取已经领取了奖励的任务
        /// <summary>
        /// Typed as Action&lt;object&gt;, so it is handed the GameMsgBase reference without a cast
        /// and a handler must cast it itself. It shares the submit-quest message with submitQuest
        /// and always runs second.
        /// </summary>
        public Action<object> SubmitActQuestRes;                        //提交活动任务返回
        public Action<GameMsg_S2C_GetMonthQuestInfoRes> getMonthQuestInfoRes;      //获取更新月度任务返回
        public Action<GameMsg_S2C_GetMonthQuestRewardRes> getMonthQuestRewardRes;    //领取月度任务奖励返回
        public Action<GameMsg_S2C_OneClickRewardRes> oneClickRewardRes;       //一键领取
        public Action<GameMsg_S2C_BuyActivenessRes> buyActivenessRes;        //快乐活跃度
        public Action<GameMsg_S2C_GetRandRewardRes> getRandRewardRes;         //领取每日任务奖励
        public CClientCore.PushMsgUpdateQuestMonth pushMsgMonthlyQuest;	        //月度任务推送（一般在完成后推送）
        public Action<GameMsg_S2C_GetOnlineQuestInfoRes> getOnlineQuestInfoRes;   //获取在线时长任务信息
        public Action<GameMsg_S2C_BatchSubmitQuestRes> batchSubmitQuestRes;     //批量提交任务


        /// <summary>
        /// Adds nineteen type-to-factory pairs to the shared msgMap, and DispatchMsg has a branch
        /// for each of these types. A new quest message needs an entry here and a branch there;
        /// without the branch it only reaches the warning at the end of DispatchMsg.
        /// </summary>
        public void RegMsgConstruct()
        {
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetQuestListRes, GameMsg_S2C_GetQuestListRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_UpdateQuestDayRes, GameMsg_S2C_UpdateQuestDayRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_UpdateQuestRes, GameMsg_S2C_UpdateQuestRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_SubmitQuestRes, GameMsg_S2C_SubmitQuestRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_RandQuestRes, GameMsg_S2C_RandQuestRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DeleteRandQuestRes, GameMsg_S2C_DeleteRandQuestRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetQuestRewardRes, GameMsg_S2C_GetQuestRewardRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_RandCoupleQuestRes, GameMsg_S2C_RandCoupleQuestRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_RefreshCoupleQuestRes, GameMsg_S2C_RefreshCoupleQuestRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_SubmitQuestSuitRes, GameMsg_S2C_SubmitQuestSuitRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetQuestSuitInfoRes, GameMsg_S2C_GetQuestSuitInfoRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetMonthQuestInfoRes, GameMsg_S2C_GetMonthQuestInfoRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetMonthQuestRewardRes, GameMsg_S2C_GetMonthQuestRewardRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_OneClickRewardRes, GameMsg_S2C_OneClickRewardRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_BuyActivenessRes, GameMsg_S2C_BuyActivenessRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetRandRewardRes, GameMsg_S2C_GetRandRewardRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_UpdateQuestMonthRes, GameMsg_S2C_UpdateQuestMonthRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetOnlineQuestInfoRes, GameMsg_S2C_GetOnlineQuestInfoRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_BatchSubmitQuestRes, GameMsg_S2C_BatchSubmitQuestRes.CreateMsg);
        }

        /// <summary>
        /// Masks off the low byte and compares the high byte with 0x06. For example, 0x0612 &amp;
        /// 0xFF00 gives 0x0600, so it returns true, while 0x0712 gives 0x0700 and returns false.
        /// The answer rests on the id range alone and does not consult the types handled in
        /// DispatchMsg.
        /// </summary>
        public bool ContainsMsgProcesser(ushort msgId)
        {
            if ((msgId & 0xFF00) == 0x0600)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Tests msg.Type against each known type in turn and stops at the first match, so at most
        /// one branch runs. Each branch casts with as, which yields null instead of throwing when
        /// the object is not of that class. The matching delegate is called only when it is
        /// non-null.
        /// </summary>
        public void DispatchMsg(GameMsgBase msg)
        {
            if (msg.Type == GameMsgType.MSG_S2C_GetQuestListRes)
            {
                GameMsg_S2C_GetQuestListRes rawMsg = msg as GameMsg_S2C_GetQuestListRes;
                if (pushMsgQuestList != null)
                {
                    pushMsgQuestList(rawMsg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_UpdateQuestDayRes)
            {
                GameMsg_S2C_UpdateQuestDayRes rawMsg = msg as GameMsg_S2C_UpdateQuestDayRes;
                if (pushMsgUpdateQuestDay != null)
                {
                    pushMsgUpdateQuestDay(rawMsg);
                }
			}
			else if (msg.Type == GameMsgType.MSG_S2C_UpdateQuestMonthRes)
			{
				GameMsg_S2C_UpdateQuestMonthRes rawMsg = msg as GameMsg_S2C_UpdateQuestMonthRes;
				if (pushMsgMonthlyQuest != null)
				{
					pushMsgMonthlyQuest(rawMsg);
				}
			}
			else if (msg.Type == GameMsgType.MSG_S2C_UpdateQuestRes)
            {
                GameMsg_S2C_UpdateQuestRes rawMsg = msg as GameMsg_S2C_UpdateQuestRes;
                if (pushMsgUpdateQuestRes != null)
                {
                    pushMsgUpdateQuestRes(rawMsg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_SubmitQuestRes)
            {
                GameMsg_S2C_SubmitQuestRes rawMsg = msg as GameMsg_S2C_SubmitQuestRes;
                if (submitQuest != null)
                {
                    submitQuest(rawMsg);
                }
                // Receives msg rather than rawMsg, which is the same object whenever the cast
                // above succeeded. It runs even when submitQuest is null.
                if (SubmitActQuestRes != null)
                {
                    SubmitActQuestRes(msg);
                }
            }
			else if (msg.Type == GameMsgType.MSG_S2C_RandQuestRes)
			{
				GameMsg_S2C_RandQuestRes rawMsg = msg as GameMsg_S2C_RandQuestRes;
				if (randQuest != null)
				{
					randQuest(rawMsg);
				}
			}
			else if (msg.Type == GameMsgType.MSG_S2C_DeleteRandQuestRes)
			{
				GameMsg_S2C_DeleteRandQuestRes rawMsg = msg as GameMsg_S2C_DeleteRandQuestRes;
				if (deleteRandQuest != null)
				{
					deleteRandQuest(rawMsg);
				}
			}
			else if (msg.Type == GameMsgType.MSG_S2C_GetQuestRewardRes)
			{
				GameMsg_S2C_GetQuestRewardRes rawMsg = msg as GameMsg_S2C_GetQuestRewardRes;
				if (getQuestRewardRes != null)
				{
					getQuestRewardRes(rawMsg);
				}
			}
			else if (msg.Type == GameMsgType.MSG_S2C_RandCoupleQuestRes)
            {
				// The cast sits inside the call, so the handler receives null if msg is not a
				// GameMsg_S2C_RandCoupleQuestRes.
				if (randCoupleQuestRes != null)
				{
					randCoupleQuestRes(msg as GameMsg_S2C_RandCoupleQuestRes);
				}
			}
            else if (msg.Type == GameMsgType.MSG_S2C_RefreshCoupleQuestRes)
            {
				if (refreshCoupleQuest != null)
				{
					refreshCoupleQuest(msg as GameMsg_S2C_RefreshCoupleQuestRes);
				}
			}
            else if (msg.Type == GameMsgType.MSG_S2C_SubmitQuestSuitRes)
            {
				if (submitQuestSuit != null)
				{
					submitQuestSuit(msg as GameMsg_S2C_SubmitQuestSuitRes);
				}
			}
			else if (msg.Type == GameMsgType.MSG_S2C_GetMonthQuestInfoRes)
			{
				GameMsg_S2C_GetMonthQuestInfoRes rawMsg = msg as GameMsg_S2C_GetMonthQuestInfoRes;
				if (getMonthQuestInfoRes != null)
				{
					getMonthQuestInfoRes(rawMsg);
				}
			}
			else if (msg.Type == GameMsgType.MSG_S2C_GetMonthQuestRewardRes)
			{
				GameMsg_S2C_GetMonthQuestRewardRes rawMsg = msg as GameMsg_S2C_GetMonthQuestRewardRes;
				if (getMonthQuestRewardRes != null)
				{
					getMonthQuestRewardRes(rawMsg);
				}
			}
			else if (msg.Type == GameMsgType.MSG_S2C_OneClickRewardRes)
			{
				GameMsg_S2C_OneClickRewardRes rawMsg = msg as GameMsg_S2C_OneClickRewardRes;
				if (oneClickRewardRes != null)
				{
					oneClickRewardRes(rawMsg);
				}
			}
			else if (msg.Type == GameMsgType.MSG_S2C_BuyActivenessRes)
			{
				GameMsg_S2C_BuyActivenessRes rawMsg = msg as GameMsg_S2C_BuyActivenessRes;
				if (buyActivenessRes != null)
				{
					buyActivenessRes(rawMsg);
				}
			}
			else if (msg.Type == GameMsgType.MSG_S2C_GetRandRewardRes)
			{
				GameMsg_S2C_GetRandRewardRes rawMsg = msg as GameMsg_S2C_GetRandRewardRes;
				if (getRandRewardRes != null)
				{
					getRandRewardRes(rawMsg);
				}
			}
			else if (msg.Type == GameMsgType.MSG_S2C_GetQuestSuitInfoRes)
            {
				// The suit-info message goes to getHasRewardID, whose name does not follow the
				// message type. Search by the field name when tracing where this message is
				// consumed.
				if (getHasRewardID != null)
				{
					getHasRewardID(msg as GameMsg_S2C_GetQuestSuitInfoRes);
				}
			}
			else if (msg.Type == GameMsgType.MSG_S2C_GetOnlineQuestInfoRes)
			{
				GameMsg_S2C_GetOnlineQuestInfoRes rawMsg = msg as GameMsg_S2C_GetOnlineQuestInfoRes;
				if (getOnlineQuestInfoRes != null)
				{
					getOnlineQuestInfoRes(rawMsg);
				}
			}
			else if (msg.Type == GameMsgType.MSG_S2C_BatchSubmitQuestRes)
			{
				GameMsg_S2C_BatchSubmitQuestRes rawMsg = msg as GameMsg_S2C_BatchSubmitQuestRes;
				if (batchSubmitQuestRes != null)
				{
					batchSubmitQuestRes(rawMsg);
				}
			}
			else
			{
                // Reached by any type without a branch, including ids that ContainsMsgProcesser
                // claimed. It logs the type and id and does not throw, so the message goes no
                // further.
                CTrace.Singleton.warn("QuestMsgProgresser ingore msg, msg type = {0}, msg id = {1}", msg.Type, msg.MsgId);
            }
        }
    }
}
