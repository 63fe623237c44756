/*
 * Delivers mail-range messages, those whose id has high byte 0x12, to six Action<object> fields.
 * RegMsgConstruct adds a factory for each of the six mail types to the shared msgMap on the
 * CGameClient singleton. DispatchMsg picks the field by msg.Type and passes the message uncast, so
 * handlers cast it themselves. Types without a branch are logged and otherwise ignored.
 */
using JallaRa;
using JallaRa.Network.Utility;
using System;

namespace JallaRa.Network
{
    public class MailMsgProcesser : IMsgProcesser
    {
        /// <summary>
        /// Receivers get the GameMsgBase object typed as object. Assigning a field with = replaces
        /// whatever handler was set earlier, while += adds another.
        /// </summary>
        public Action<object> onPushMsgMailSyncHandle;
        public Action<object> onPushMsgMailReceiveHandle;
        public Action<object> onMailReadResHandle;
        public Action<object> onMailGetItemResHandle;
        public Action<object> onMailGetAllItemsResHandle;
        public Action<object> onMailDeleteResHandle;
        public void RegMsgConstruct()
        {
             CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Mail_Sync, GameMsg_S2C_Mail_Sync.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Mail_Receive, GameMsg_S2C_Mail_Receive.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Mail_ReadRes, GameMsg_S2C_Mail_ReadRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Mail_GetItemRes, GameMsg_S2C_Mail_GetItemRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Mail_GetAllItemsRes, GameMsg_S2C_Mail_GetAllItemsRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Mail_DeleteRes, GameMsg_S2C_Mail_DeleteRes.CreateMsg);
        }

        public bool ContainsMsgProcesser(ushort msgId)
        {
            // Example: 0x1201 & 0xFF00 = 0x1200, so that id is claimed here. 0x1301 gives 0x1300,
            // which belongs to the mall range.
            if ((msgId & 0xFF00) == 0x1200)
            {
                return true;
            }

            return false;
        }
        
        public void DispatchMsg(GameMsgBase msg)
        {
            // The checks run in order and stop at the first match. A null field means the message
            // is dropped without a warning.
            if (msg.Type == GameMsgType.MSG_S2C_Mail_Sync)
            {
                if (onPushMsgMailSyncHandle != null)
                {
                    onPushMsgMailSyncHandle(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Mail_Receive)
            {
                if (onPushMsgMailReceiveHandle != null)
                {
                    onPushMsgMailReceiveHandle(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Mail_ReadRes)
            {
                if (onMailReadResHandle != null)
                {
                    onMailReadResHandle(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Mail_GetItemRes)
            {
                if (onMailGetItemResHandle != null)
                {
                    onMailGetItemResHandle(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Mail_GetAllItemsRes)
            {
                if (onMailGetAllItemsResHandle != null)
                {
                    onMailGetAllItemsResHandle(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Mail_DeleteRes)
            {
                if (onMailDeleteResHandle != null)
                {
                    onMailDeleteResHandle(msg);
                }
            }
            else
            {
                // Only reached for a claimed id whose type has no branch above. The message is
                // logged with type and id and is not passed on.
                CSingleton<CTrace>.Singleton.warn("MailMsgProcesser ingore msg, msg type = {0}, msg id = {1}", msg.Type, msg.MsgId);
            }
        }
    }
}
