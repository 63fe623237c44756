/*
 * Routes connection-level messages, those whose id has a zero high byte, to two delegate fields.
 * Connect messages go to connectCallback and disconnect messages go to disconnectCallback. Any
 * other type in that range is logged as a warning and dropped.
 */
using JallaRa;
using JallaRa.Network.Utility;


namespace JallaRa.Network
{
    public class ConnectMsgProcesser : IMsgProcesser
    {
        public CClientCore.MsgCallbackConnect connectCallback;
        public CClientCore.MsgCallbackDisconnect disconnectCallback;
        public void RegMsgConstruct()
        {
        }

        public bool ContainsMsgProcesser(ushort msgId)
        {
            // Only the high byte decides. 0x0005 & 0xFF00 is 0, so that id belongs here, while
            // 0x0105 gives 0x0100 and does not.
            if ((msgId & 0xFF00) == 0)
            {
                return true;
            }

            return false;
        }

        public void DispatchMsg(GameMsgBase msg)
        {
            if (msg.Type == GameMsgType.MSG_SYSTEM_Connect)
            {
                GameMsg_Connect connectMsg = msg as GameMsg_Connect;
                if (connectCallback != null)
                {
                    connectCallback(connectMsg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_SYSTEM_Disconnect)
            {
                GameMsg_Disconnect disConnectMsg = msg as GameMsg_Disconnect;
                if (disconnectCallback != null)
                {
                    disconnectCallback(disConnectMsg);
                }
            }
            else
            {
                CSingleton<CTrace>.Singleton.warn("ConnectMsgProcesser ingore msg , msg type = {0}", msg.Type.ToString());
            }
        }
    }
}
