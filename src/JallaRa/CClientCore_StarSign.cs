/*
 * Connects star sign messages to the shared game client's starSignMsgProgresser. It holds one
 * registered push handler for star sign info and three requests (switch, inject sand, open chart),
 * each of which stores its callback before sending.
 */
namespace JallaRa
{
    public partial class CClientCore
    {
        public void RegPushMsgGetStarSignInfo(PushMsgGetStarSignInfoHandle handle)
        {
            CGameClient.Singleton.starSignMsgProgresser.onPushMsgGetStarSignInfo = handle;
        }

        /// <summary>
        /// The callback goes in first, so it is already set when the switch reply is handled.
        /// </summary>
        public void SendMsgChangeStarSign(GameMsg_C2S_StarSign_Switch msg, MsgCallbackChangeStarSignHandle handle)
        {
            CGameClient.Singleton.starSignMsgProgresser.onChangeStarSignCallback = handle;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        public void SendMsgInjectStarSand(GameMsg_C2S_StarSign_InjectSand msg, MsgCallbackInjectStarSandHandle handle)
        {
            CGameClient.Singleton.starSignMsgProgresser.onInjectStarSandCallback = handle;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        public void SendMsgChartCall(GameMsg_C2S_StarSign_OpenChart msg, MsgCallbackChartCallHandle handle)
        {
            CGameClient.Singleton.starSignMsgProgresser.onChartCallCallback = handle;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// 移除所有网络请求回调
        /// </summary>
        public void RemoveAllStarSignRegisterMsg()
        {
            // Clears only the push handler. The switch, inject and chart callbacks keep their last
            // value after this call.
            CGameClient.Singleton.starSignMsgProgresser.onPushMsgGetStarSignInfo = null;
        }
    }
}
