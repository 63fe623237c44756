/*
 * Drives meet matching through the couple processor and the shared Net property. The match,
 * cancel, give-up, like, sex-change and auto-mode requests store their reply handler and then
 * send. The RegMsg methods only store listeners for sync, quest, like and result notices. Each
 * slot holds a single handler that later calls replace.
 */
using System;

namespace JallaRa
{
    public partial class CClientCore
    {
        //注册邂逅信息同步
        public void RegMsg_Meet_Sync(Action<GameMsg_S2C_Meet_Sync> onReturn)
        {
            Processer.OnMeetInfoSync = onReturn;
        }

        //发送更改性别消息
        public void SendMsg_MeetChangeSex(GameMsg_C2S_Meet_ChangeSex msg, Action<GameMsg_S2C_Meet_ChangeSexRes> onReturn)
        {
            Processer.OnMeetChangeSexRes = onReturn;
            Net.SendMessage(msg);
        }

        //匹配完之后自动选择 放弃还是进行任务
        public void SendMsg_MeetChangeAuto(GameMsg_C2S_Meet_ChangeAuto msg, Action<GameMsg_S2C_Meet_ChangeAutoRes> onReturn)
        {
            // The auto-mode reply is stored in OnMeetChangeStateRes, a slot whose name differs
            // from the request's.
            Processer.OnMeetChangeStateRes = onReturn;
            Net.SendMessage(msg);
        }

        //请求开启邂逅任务(开始匹配)
        public void SendMsg_Meet_Match(Action<GameMsg_S2C_Meet_MatchRes> onReturn)
        {
            // The match request is built with no fields set, so nothing about the match is chosen
            // here.
            var msg1 = new GameMsg_C2S_Meet_Match();
            Processer.OnMeetMatchRes = onReturn;
            Net.SendMessage(msg1);
        }

        //邂逅相关的网络请求，取消匹配
        public void SendMsg_Meet_CancelMatch(Action<GameMsg_S2C_Meet_CancelRes> onReturn)
        {
            GameMsg_C2S_Meet_Cancel msg = new GameMsg_C2S_Meet_Cancel();
            Processer.OnCancelMatchRes = onReturn;
            Net.SendMessage(msg);
        }

        //放弃任务  该消息包含了同步数据
        public void SendMsg_MeetGiveUp(Action<GameMsg_S2C_Meet_GiveUpRes> onReturn)
        {
            GameMsg_C2S_Meet_GiveUp msg = new GameMsg_C2S_Meet_GiveUp();
            Processer.OnMeetGiveUpRes = onReturn;
            Net.SendMessage(msg);
        }

        //邂逅结束
        public void RegMsg_Meet_NotifyEndMatch(Action<GameMsg_S2C_Meet_NotifyEndMatch> onReturn)
        {
            Processer.OnMeetNotifyEndMatch = onReturn;
        }

        //邂逅任务完成
        public void RegMsg_Meet_NotifyQuestFinished(Action<GameMsg_S2C_Meet_NotifyQuestFinished> onReturn)
        {
            Processer.OnMeetNotifyQuestFinished = onReturn;
        }

        //注册接收到新任务
        public void RegMsg_Meet_NotifyNewQuest(Action<GameMsg_S2C_Meet_NotifyNewQuest> onReturn)
        {
            Processer.OnMeetNotifyNewQuest = onReturn;
        }

        //客户端请求点赞
        public void SendMsg_Meet_Like(Action<GameMsg_S2C_Meet_LikeRes> onReturn)
        {
            var msg = new GameMsg_C2S_Meet_Like();
            Processer.OnMeetLikeRes = onReturn;
            Net.SendMessage(msg);
        }

        //客户端被匹配到的返回信息
        public void RegMsg_Meet_NotifyBeLiked(Action<GameMsg_S2C_Meet_NotifyBeLiked> onReturn)
        {
            Processer.OnMeetNotifyBeLiked = onReturn;
        }

        public void RegMsg_Meet_NotifyMeetRes(Action<GameMsg_S2C_Meet_NotifyMeetRes> onReturn)
        {
            // The slot is spelled OnMeetMotifyMeetRes; search for that name to find where this
            // handler is read.
            Processer.OnMeetMotifyMeetRes = onReturn;
        }
    }
}
