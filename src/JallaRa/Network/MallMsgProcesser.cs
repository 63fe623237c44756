/*
 * Passes mall-range messages, ids whose high byte is 0x13, to three Action<object> fields: a sync
 * push, a buy result and a send result. RegMsgConstruct registers the factories for those three
 * types in the msgMap on the CGameClient singleton. DispatchMsg forwards the uncast message to the
 * field matching msg.Type, skipping it silently if that field is null.
 */
using JallaRa;
using JallaRa.Network.Utility;
using System;

namespace JallaRa.Network
{
    public class MallMsgProcesser : IMsgProcesser
    {
        public Action<object> onPushMsgMallSyncHandle;
        public Action<object> onMallBuyResHandle;
        public Action<object> onMallSendResHandle;
        public void RegMsgConstruct()
        {
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Mall_Sync, GameMsg_S2C_Mall_Sync.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Mall_BuyRes, GameMsg_S2C_Mall_BuyRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Mall_SendRes, GameMsg_S2C_Mall_SendRes.CreateMsg);
        }

        public bool ContainsMsgProcesser(ushort msgId)
        {
            // For instance, 0x1302 masks to 0x1300 and is claimed, while 0x1202 masks to 0x1200
            // and is left for mail.
            if ((msgId & 0xFF00) == 0x1300)
            {
                return true;
            }

            return false;
        }
        
        public void DispatchMsg(GameMsgBase msg)
        {
            if (msg.Type == GameMsgType.MSG_S2C_Mall_Sync)
            {
                if (onPushMsgMallSyncHandle != null)
                {
                    onPushMsgMallSyncHandle(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Mall_BuyRes)
            {
                if (onMallBuyResHandle != null)
                {
                    onMallBuyResHandle(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Mall_SendRes)
            {
                if (onMallSendResHandle != null)
                {
                    onMallSendResHandle(msg);
                }
            }
            else
            {
                // Any other claimed type is logged with its name and id and is not forwarded.
                CSingleton<CTrace>.Singleton.warn("MallMsgProcesser ingore msg, msg type = {0}, msg id = {1}", msg.Type, msg.MsgId);
            }
        }
    }
}
