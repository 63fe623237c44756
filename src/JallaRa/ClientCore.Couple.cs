/*
 * Exposes couple features as request and listener methods over
 * CGameClient.Singleton.coupleMsgProcesser and the TCP connection. These features are the single
 * list, love letters, separation, couple info, divorce, couple actions and the couple diary. The
 * private Processer and Net properties read the singleton on every access and are also used by the
 * CClientCore parts for hiding, the marry tree, rings and meeting. Request callbacks go into
 * single-slot processor fields that replace earlier values, with success and failure held in
 * separate slots. UnregMsg_Couple_All hands clearing to the processor's ClearAllRegMsg.
 */
using System;
using JallaRa.Network;

namespace JallaRa
{
    public partial class CClientCore
    {
        /// <summary>
        /// Reads the singleton on each get instead of caching it, so it returns whatever
        /// coupleMsgProcesser reference the singleton holds at call time.
        /// </summary>
        private CoupleMsgProcesser Processer
        {
            get
            {
                return CGameClient.Singleton.coupleMsgProcesser;
            }
        }

        /// <summary>
        /// Shared with the other partial files; resolves the singleton's connection at call time.
        /// </summary>
        private TCPConnect Net
        {
            get
            {
                return CGameClient.Singleton.net;
            }
        }

        /// <summary>
        /// Sends first and stores the list callback afterwards, overwriting any earlier one.
        /// </summary>
        public void SendMsg_Couple_RequestSingleList(Action<GameMSG_S2C_RequestSingleListResult> onReturn)
        {
            GameMSG_C2S_RequestSingleList msg = new GameMSG_C2S_RequestSingleList();
            Net.SendMessage(msg);
            Processer.OnRequestSingleListReturn = onReturn;
        }

        /// <summary>
        /// Both outcome slots are overwritten together. A second request made before the first
        /// reply therefore replaces the first request's success and failure handlers.
        /// </summary>
        public void SendMsg_Couple_SendCoupleRequest(uint targetId, byte type, string content, Action<GameMSG_S2C_SendCoupleRequestSuc> onSuccess, Action<GameMsg_S2C_SendCoupleRequestFail> onFail)
        {
            GameMSG_C2S_SendCoupleRequest msg = new GameMSG_C2S_SendCoupleRequest(targetId, type, content);
            Net.SendMessage(msg);
            Processer.OnSendCoupleRequestSuccess = onSuccess;
            Processer.OnSendCoupleRequestFail = onFail;
        }

        /// <summary>
        /// The accept flag travels in the message. The result handler has the same type as the
        /// LoveLetterReply listener but goes into its own OnProcessLoveLetterResult slot.
        /// </summary>
        public void SendMsg_Couple_ProcessLoveLetter(uint targetId, bool accept, Action<GameMSG_S2C_LoveLetterReply> onResult)
        {
            GameMSG_C2S_ProcessLoveLetter msg = new GameMSG_C2S_ProcessLoveLetter(targetId, accept);
            Net.SendMessage(msg);
            Processer.OnProcessLoveLetterResult = onResult;
        }

        public void SendMsg_Couple_CoupleSeparateRequest(uint targetId, Action<GameMsg_S2C_CoupleSeparateRequestSuc> onSuccess, Action<GameMsg_S2C_CoupleSeparateRequestFail> onFail)
        {
            GameMsg_C2S_CoupleSeparateRequest msg = new GameMsg_C2S_CoupleSeparateRequest(targetId);
            Net.SendMessage(msg);
            Processer.OnCoupleSeparateRequestSuccess = onSuccess;
            Processer.OnCoupleSeparateRequestFail = onFail;
        }

        public void SendMsg_Couple_GetCoupleInfo(uint targetId, Action<GameMSG_S2C_GetCoupleInfoResult> onReturn)
        {
            GameMsg_C2S_GetCoupleInfo msg = new GameMsg_C2S_GetCoupleInfo(targetId);
            Net.SendMessage(msg);
            Processer.OnCoupleInfoReturn = onReturn;
        }

        /// <summary>
        /// Stores no handler. The related slot here is OnNotifyChangeLoveDeclaration, which is set
        /// by RegMsg_Couple_NotifyChangeLoveDeclaration.
        /// </summary>
        public void SendMsg_Couple_ChangeLoveDeclaration(uint dbIndexID, string strLoveDeclaration)
        {
            GameMSG_C2S_ChangeLoveDeclaration msg = new GameMSG_C2S_ChangeLoveDeclaration(dbIndexID, strLoveDeclaration);
            Net.SendMessage(msg);
        }

        #region -----消息监听-----
        public void RegMsg_Couple_ReceiveCoupleRequest(Action<GameMsg_S2C_ReceiveCoupleRequest> onReceive)
        {
            Processer.OnReceiveCoupleRequest = onReceive;
        }

        public void RegMsg_Couple_LoveLetterReply(Action<GameMSG_S2C_LoveLetterReply> onReplay)
        {
            Processer.OnLoveLetterReply = onReplay;
        }

        public void RegMsg_Couple_NotifySeparated(Action<GameMsg_S2C_NotifydHasBeenSeparated> onNotifySeparated)
        {
            Processer.OnNotifySeparated = onNotifySeparated;
        }

        public void RegMsg_Couple_UpdateCoupleIntimacy(Action<GameMSG_S2C_UpdateCoupleIntimacy> onUpdateIntimacy)
        {
            Processer.OnUpdateIntimacy = onUpdateIntimacy;
        }

        //伴侣名字变更回调
        public void RegMsg_Couple_UpdateCoupleName(Action<GameMSG_S2C_UpdateCoupleName> onUpdateCoupleName)
        {
            Processer.OnUpdateCoupleName = onUpdateCoupleName;
        }

        //情侣宣言变更回调
        public void RegMsg_Couple_NotifyChangeLoveDeclaration(Action<GameMSG_S2C_NotifyChangeLoveDeclaration> onChange)
        {
            Processer.OnNotifyChangeLoveDeclaration = onChange;
        }

        //推送groupIndex与自己的howlop的groupindex不一样的情侣信息
        public void RegMsg_Couple_PushCoupleInfo(Action<GameMSG_S2C_PushCoupleInfo> onPush)
        {
            Processer.OnPushCoupleInfo = onPush;
        }

        //推送我配偶使用的婚戒
        public void RegMsg_Couple_PushUsedRing(Action<GameMsg_S2C_SyncUsedRing> onPush)
        {
            Processer.OnPushUsedRing = onPush;
        }

        //通知创建婚礼场景
        public void RegMsg_NotifyCreateWeddingRoom(Action<GameMsg_S2C_NotifyCreateWeddingRoom> onReturn)
        {
            Processer.OnNotifyCreateWeddingRoom = onReturn;
        }
        #endregion


        #region -----消息请求-----
        /// <summary>
        /// Stores the handler before building and sending the request.
        /// </summary>
        public void SendMsg_ApplyForDivorce(Action<GameMsg_S2C_ApplyForDivorceRes> onReturn)
        {
            Processer.OnApplyForDivorcesRes = onReturn;
            GameMsg_C2S_ApplyForDivorce msg = new GameMsg_C2S_ApplyForDivorce();
            Net.SendMessage(msg);
        }

        public void RegMsg_NotifyDivorced(Action<GameMsg_S2C_NotifyDivorced> onReturn)
        {
            Processer.OnNotifyDivorced = onReturn;
        }

        //取消所有注册
        public void UnregMsg_Couple_All()
        {
            // Which slots are cleared is decided by ClearAllRegMsg on the processor, not here.
            Processer.ClearAllRegMsg();
        }

        #endregion

        //情侣动作影响公共的一个动作，用于同步的是  跳舞
        public void RegMsg_SyncCoupleAction(Action<GameMsg_S2C_CoupleAction_Sync> onReturn)
        {
            Processer.OnSyncCoupleAction = onReturn;
        }

        //取消购买
        public void RegMsg_RemoveCoupleAction(Action<GameMsg_S2C_CoupleAction_Remove> onReturn)
        {
            Processer.OnRemoveCoupleAction = onReturn;
        }

        //改变情侣动作使用状态
        public void SendMsg_ChangeCoupleActionState(uint actionId, bool use, Action<GameMsg_S2C_CoupleAction_ChangeStateRes> onReturn)
        {
            GameMsg_C2S_CoupleAction_ChangeState msg = new GameMsg_C2S_CoupleAction_ChangeState(actionId, use);
            Net.SendMessage(msg);
            Processer.OnChangeCoupleActionState = onReturn;
        }

        //情侣签到
        public void SendMsg_CoupleDiary_CheckIn()
        {
            // Sends only. Its reply slot is OnCoupleDiaryCheckInRes, which is set by
            // RegMsg_NotifyCoupleDiary_CheckIn.
            GameMsg_C2S_CoupleDiary_CheckIn msg = new GameMsg_C2S_CoupleDiary_CheckIn();
            Net.SendMessage(msg);
        }


        //注册情侣签到返回
        public void RegMsg_NotifyCoupleDiary_CheckIn(Action<GameMsg_S2C_CoupleDiary_CheckInRes> onReturn)
        {
            Processer.OnCoupleDiaryCheckInRes = onReturn;
        }

        //请求补签
        public void SendMsg_CoupleDiary_MakeUpCheckIn(uint count)
        {
            // count goes straight into m_nMakeUpCount with no range check here, so zero is sent as
            // is. The reply slot is set by RegMsg_NotifyCoupleDiary_MakeUpCheckIn.
            GameMsg_C2S_CoupleDiary_MakeUpCheckIn sm = new GameMsg_C2S_CoupleDiary_MakeUpCheckIn();
            sm.m_nMakeUpCount = count;
            Net.SendMessage(sm);
        }

        //监听补签返回
        public void RegMsg_NotifyCoupleDiary_MakeUpCheckIn(Action<GameMsg_S2C_CoupleDiary_MakeUpCheckInRes> onReturn)
        {
            Processer.OnCoupleDiaryMakeUpCheckInRes = onReturn;
        }

        //发表情侣日记
        public void SendMsg_CoupleDiary_Publish(Action<GameMsg_S2C_CoupleDiary_PublishRes> onReturn)
        {
            // Builds an empty publish message and stores the handler before the send.
            GameMsg_C2S_CoupleDiary_Publish msg = new GameMsg_C2S_CoupleDiary_Publish();
            Processer.OnCoupleDiaryPublishRes = onReturn;
            Net.SendMessage(msg);
        }

        //情侣日记同步
        public void RegMsgCoupleDiarySynInfo(Action<GameMsg_S2C_CoupleDiary_SynInfo> onReturn)
        {
            Processer.OnCoupleDiarySynInfo = onReturn;
        }
    }
}
