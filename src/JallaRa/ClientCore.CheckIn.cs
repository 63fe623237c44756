/*
 * Connects check-in requests to the network and their result handlers to fields on
 * CGameClient.Singleton.checkInMsgProgresser; each field holds one handler that a new registration
 * overwrites.
 */
namespace JallaRa
{
    public partial class CClientCore
    {

        public void RegPushMsgCheckInInfo(PushMsgGetCheckInInfoHandle handle)
        {
            CGameClient.Singleton.checkInMsgProgresser.onPushMsgGetCheckInfoInfo = handle;
        }

        /// <summary>
        /// Sends without touching any handler; the check-in result slot is set only through
        /// RegPushMsgCheckIn.
        /// </summary>
        public void SendMsgCheckIn(GameMsg_C2S_CheckIn sendMsg)
        {
            CGameClient.Singleton.net.SendMessage(sendMsg);
        }

        public void RegPushMsgCheckIn(MsgCallbackCheckInHandle handle)
        {
            CGameClient.Singleton.checkInMsgProgresser.onCheckInCallback = handle;
        }

        /// <summary>
        /// Stores the fill handler before sending; the cumulative reward request below uses the
        /// same order.
        /// </summary>
        public void SendMsgFillCheckIn(GameMsg_C2S_FillCheckIn sendMsg, MsgCallbackFillCheckInHandle handle)
        {
            CGameClient.Singleton.checkInMsgProgresser.onFillCheckInCallback = handle;
            CGameClient.Singleton.net.SendMessage(sendMsg);
        }

        public void SendMsgGetCumulativeCheckInReward(GameMsg_C2S_CheckIn_Reward sendMsg, MsgCallbackGetCumulativeCheckInHandle handle)
        {
            CGameClient.Singleton.checkInMsgProgresser.onGetCumulativeCheckInCallback = handle;
            CGameClient.Singleton.net.SendMessage(sendMsg);
        }

        /// <summary>
        /// Clears only the check-in info push slot. The check-in, fill and cumulative reward
        /// handlers keep their last values.
        /// </summary>
        public void RemoveAllCheckInRegisterMsg()
        {
            CGameClient.Singleton.checkInMsgProgresser.onPushMsgGetCheckInfoInfo = null;
        }
    }
}
