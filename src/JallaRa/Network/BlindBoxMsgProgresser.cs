/*
 * Connects nine server-to-client blind box messages to game code. RegMsgConstruct gives the shared
 * client message map a constructor for each message type. ContainsMsgProcesser claims message ids
 * by their high byte. DispatchMsg then picks the public delegate that matches the decoded
 * message's type and passes it the message cast to its concrete class. No state is kept apart from
 * the delegate fields, which subscribers set.
 */
namespace JallaRa.Network
{
    using JallaRa;
    using JallaRa.Network.Utility;

    public class BlindBoxMsgProgresser : IMsgProcesser
    {

        /// <summary>
        /// Each message type has its own public delegate field. Assigning with = replaces every
        /// earlier subscriber, while += adds another one. When a field is null, a message of its
        /// type is dropped without any warning.
        /// </summary>
        public System.Action<GameMsg_S2C_Blindbox_SyncInfo> SyncBlindBoxInfo;

        public System.Action<GameMsg_S2C_Blindbox_RefreshRes> GetRefreshBlindBoxRes;

        public System.Action<GameMsg_S2C_Blindbox_UseLuckyRes> GetUseLuckyRes;

        public System.Action<GameMsg_S2C_Blindbox_BuyRes> GetBuyBlindBoxRes;

        public System.Action<GameMsg_S2C_Blindbox_OpenRes> GetOpenBlindBoxRes;

        public System.Action<GameMsg_S2C_Blindbox_SendRes> GetSendBlindBoxRes;

        public System.Action<GameMsg_S2C_Blindbox_DestroyRes> GetDestroyBlindBoxRes;

        public System.Action<GameMsg_S2C_Blindbox_AddBadge> SyncAddBlindBoxBadge;
        public System.Action<GameMsg_S2C_Blindbox_AddBlindbox> SyncAddBlindBox;

        /// <summary>
        /// Each message type is paired with its static CreateMsg factory in the map held by the
        /// CGameClient singleton. A type that is dispatched below but never registered here is not
        /// given a constructor by this class.
        /// </summary>
        public void RegMsgConstruct()
        {
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Blindbox_SyncInfo, GameMsg_S2C_Blindbox_SyncInfo.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Blindbox_RefreshRes, GameMsg_S2C_Blindbox_RefreshRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Blindbox_UseLuckyRes, GameMsg_S2C_Blindbox_UseLuckyRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Blindbox_BuyRes, GameMsg_S2C_Blindbox_BuyRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Blindbox_OpenRes, GameMsg_S2C_Blindbox_OpenRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Blindbox_SendRes, GameMsg_S2C_Blindbox_SendRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Blindbox_DestroyRes, GameMsg_S2C_Blindbox_DestroyRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Blindbox_AddBadge, GameMsg_S2C_Blindbox_AddBadge.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Blindbox_AddBlindbox, GameMsg_S2C_Blindbox_AddBlindbox.CreateMsg);
        }

        /// <summary>
        /// The low byte is masked away, so the range check covers 256 ids. For example, 0x3205
        /// &amp; 0xff00 gives 0x3200 and returns true, while 0x3305 gives 0x3300 and returns false.
        /// This means the check can accept ids that DispatchMsg has no branch for.
        /// </summary>
        public bool ContainsMsgProcesser(ushort msgId)
        {
            return (msgId & 0xff00) == 0x3200;
        }

        /// <summary>
        /// Branches are tested in order on msg.Type, and only the first match runs. The as cast
        /// gives the handler the concrete message class, or null if the object is not of that
        /// class.
        /// </summary>
        public void DispatchMsg(GameMsgBase msg)
        {
            if (msg.Type == GameMsgType.MSG_S2C_Blindbox_SyncInfo)
            {
                if (SyncBlindBoxInfo != null)
                {
                    SyncBlindBoxInfo(msg as GameMsg_S2C_Blindbox_SyncInfo);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Blindbox_RefreshRes)
            {
                if (GetRefreshBlindBoxRes != null)
                {
                    GetRefreshBlindBoxRes(msg as GameMsg_S2C_Blindbox_RefreshRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Blindbox_UseLuckyRes)
            {
                if (GetUseLuckyRes != null)
                {
                    GetUseLuckyRes(msg as GameMsg_S2C_Blindbox_UseLuckyRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Blindbox_BuyRes)
            {
                if (GetBuyBlindBoxRes != null)
                {
                    GetBuyBlindBoxRes(msg as GameMsg_S2C_Blindbox_BuyRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Blindbox_OpenRes)
            {
                if (GetOpenBlindBoxRes != null)
                {
                    GetOpenBlindBoxRes(msg as GameMsg_S2C_Blindbox_OpenRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Blindbox_SendRes)
            {
                if (GetSendBlindBoxRes != null)
                {
                    GetSendBlindBoxRes(msg as GameMsg_S2C_Blindbox_SendRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Blindbox_DestroyRes)
            {
                if (GetDestroyBlindBoxRes != null)
                {
                    GetDestroyBlindBoxRes(msg as GameMsg_S2C_Blindbox_DestroyRes);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Blindbox_AddBadge)
            {
                if (SyncAddBlindBoxBadge != null)
                {
                    SyncAddBlindBoxBadge(msg as GameMsg_S2C_Blindbox_AddBadge);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Blindbox_AddBlindbox)
            {
                if (SyncAddBlindBox != null)
                {
                    SyncAddBlindBox(msg as GameMsg_S2C_Blindbox_AddBlindbox);
                }
            }
            else
            {
                // This is reached for a type that passed the id range check but has no branch
                // above, and the message is logged with its type and id.
                CSingleton<CTrace>.Singleton.warn("BlindBoxMsgProgresser ingore msg, msg type = {0}, msg id = {1}", msg.Type, msg.MsgId);
            }
        }
    }
}
