/*
 * Passes the server anti-indulgence message to an optional callback with its error id, and
 * registers which constructor builds that message type.
 */
using System;

namespace JallaRa.Network
{
    public class AntiAddictionProgresser : IMsgProcesser
    {
        public Action<UInt16> dropCallBack;
        public bool ContainsMsgProcesser(UInt16 msgId)
        {
            // The mask keeps the high byte, so 0x0215 gives 0x0200 and is claimed, while 0x0315 is
            // not.
            return ((msgId & 0xFF00) == 0X0200);
        }

        public void DispatchMsg(GameMsgBase msg)
        {
            if (msg.Type == GameMsgType.GameMsg_Server_AntiIndulgence)
            {
                if (dropCallBack != null)
                {
                    // RegMsgConstruct builds this type with GameMsg_Server_DropClient.CreateMsg,
                    // so the message is cast to that class.
                    GameMsg_Server_DropClient dropMsg = msg as GameMsg_Server_DropClient;
                    dropCallBack.Invoke(dropMsg.errorId);
                }
            }
        }

        public void RegMsgConstruct()
        {
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.GameMsg_Server_AntiIndulgence, GameMsg_Server_DropClient.CreateMsg);
            
        }
        
    }
}
