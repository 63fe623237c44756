/*
 * Routes server-to-client party messages to handlers that callers assign. RegMsgConstruct
 * registers one factory per party message type with the message map on the shared CGameClient, so
 * incoming data can be built into typed message objects. ContainsMsgProcesser reports which
 * message ids belong here. DispatchMsg checks the message type, casts the message to that class
 * and invokes the matching public delegate field. Those fields are the only state, so handlers
 * must be assigned before replies arrive, and a reply whose field is null is dropped without
 * notice.
 */
using System;
using JallaRa.Network.Utility;

namespace JallaRa.Network
{
    public class PartyProcesser : IMsgProcesser
    {
        /// <summary>
        /// Each public delegate field holds the handler for one reply type. Plain assignment
        /// replaces the earlier handler, while += chains a further one onto the same field.
        /// </summary>
        public CClientCore.MsgCallBackGetMyPartyInfoRes getMyPartyInfoCallBack;
        public CClientCore.MsgCallBackGetPartyRoomListRes getPartyRoomListResCallback;
        public CClientCore.MsgCallBackCeratePartyRes getCreatePartyResCallBack;
        public CClientCore.MsgCallBackJoinPartyRes getJoinPartyResCallBack;
        public CClientCore.MsgCallBackSearchPartyRes getSearchPartyResCallBack;
        public CClientCore.MsgCallBackPartyQuickEnterRes getQuickEnterPartyResCallBack;
        public CClientCore.MsgCallBackNotifyInviteRole regNotifyInviteRole;
        public CClientCore.MsgCallBackReSetPartyRes getReSetPartyCallBack;
        public CClientCore.MsgCallBackBuyYachtRes getBuyYachtCallBack;
        public CClientCore.MsgCallBackSearchMyInviteRes getSearchMyInviteCallBack;
        /// <summary>
        /// These two fields use Action over the concrete message class rather than a CClientCore
        /// delegate type, and DispatchMsg invokes them in the same way.
        /// </summary>
        public Action<GameMsg_S2C_Party_InviteRoleRes> partyInviteRoleRes;
        public Action<GameMsg_S2C_Party_StorageRes> partyAddRewardRes;
        /// <summary>
        /// Registers a factory for each of the twelve types handled in DispatchMsg, so every
        /// dispatched type can also be constructed. A new party reply needs a line here, a field
        /// above and a branch below.
        /// </summary>
        public void RegMsgConstruct()
        {
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Party_InfoRes, new MsgMap.MsgConstruct(GameMsg_S2C_Party_InfoRes.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Party_ListRes, new MsgMap.MsgConstruct(GameMsg_S2C_Party_ListRes.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Party_CreateRes, new MsgMap.MsgConstruct(GameMsg_S2C_Party_CreateRes.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Party_JoinRes, new MsgMap.MsgConstruct(GameMsg_S2C_Party_JoinRes.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Party_SearchRes, new MsgMap.MsgConstruct(GameMsg_S2C_Party_SearchRes.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Party_QuickEnterRes, new MsgMap.MsgConstruct(GameMsg_S2C_Party_QuickEnterRes.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Party_NotifyInviteRole, new MsgMap.MsgConstruct(GameMsg_S2C_Party_NotifyInviteRole.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Party_SetRes, new MsgMap.MsgConstruct(GameMsg_S2C_Party_SetRes.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Party_BuyRes, new MsgMap.MsgConstruct(GameMsg_S2C_Party_BuyRes.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Party_InviteListRes, new MsgMap.MsgConstruct(GameMsg_S2C_Party_InviteListRes.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Party_InviteRoleRes, new MsgMap.MsgConstruct(GameMsg_S2C_Party_InviteRoleRes.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Party_StorageRes, new MsgMap.MsgConstruct(GameMsg_S2C_Party_StorageRes.CreateMsg));

        }

        /// <summary>
        /// Keeps only the high byte of the id and accepts the 0x1F block. For example, 0x1F05 &amp;
        /// 0xFF00 = 0x1F00 gives true, while 0x2001 gives 0x2000 and false. Any id in that block
        /// without a branch in DispatchMsg reaches the warning at the end.
        /// </summary>
        public bool ContainsMsgProcesser(ushort msgId)
        {
            return (msgId & 0xFF00) == 0x1F00;
        }
        /// <summary>
        /// Each branch compares against a distinct type, so the order of the branches does not
        /// change which handler runs. The as cast gives null if the object's class does not match
        /// its Type, and the handler would then receive null.
        /// </summary>
        public void DispatchMsg(GameMsgBase msg)
        {
            if (msg.Type == GameMsgType.MSG_S2C_Party_ListRes)
            {
                var rt = msg as GameMsg_S2C_Party_ListRes;
                // The ?. operator skips the call when no handler is assigned, so an unwanted reply
                // needs no registration.
                getPartyRoomListResCallback?.Invoke(rt);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Party_CreateRes)
            {
                var rt = msg as GameMsg_S2C_Party_CreateRes;
                getCreatePartyResCallBack?.Invoke(rt);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Party_JoinRes)
            {
                var rt = msg as GameMsg_S2C_Party_JoinRes;
                getJoinPartyResCallBack?.Invoke(rt);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Party_SearchRes)
            {
                var rt = msg as GameMsg_S2C_Party_SearchRes;
                getSearchPartyResCallBack?.Invoke(rt);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Party_QuickEnterRes)
            {
                var rt = msg as GameMsg_S2C_Party_QuickEnterRes;
                getQuickEnterPartyResCallBack?.Invoke(rt);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Party_InfoRes)
            {
                var rt = msg as GameMsg_S2C_Party_InfoRes;
                getMyPartyInfoCallBack?.Invoke(rt);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Party_NotifyInviteRole)
            {
                var rt = msg as GameMsg_S2C_Party_NotifyInviteRole;
                regNotifyInviteRole?.Invoke(rt);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Party_SetRes)
            {
                var rt = msg as GameMsg_S2C_Party_SetRes;
                getReSetPartyCallBack?.Invoke(rt);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Party_BuyRes)
            {
                var rt = msg as GameMsg_S2C_Party_BuyRes;
                getBuyYachtCallBack?.Invoke(rt);
            }
            else if(msg.Type == GameMsgType.MSG_S2C_Party_InviteListRes)
            {
                var rt = msg as GameMsg_S2C_Party_InviteListRes;
                getSearchMyInviteCallBack?.Invoke(rt);
            }else if (msg.Type == GameMsgType.MSG_S2C_Party_InviteRoleRes)
            {
                var rt = msg as GameMsg_S2C_Party_InviteRoleRes;
                partyInviteRoleRes?.Invoke(rt);
            }else if (msg.Type == GameMsgType.MSG_S2C_Party_StorageRes)
            {
                var rt = msg as GameMsg_S2C_Party_StorageRes;
                partyAddRewardRes?.Invoke(rt);
            }
            else
            {
                // Unmatched types are only logged with their type and id, and the message goes no
                // further.
                CSingleton<CTrace>.Singleton.warn("PartyMsgProcesser ingore msg, msg type = {0}, msg id = {1}", msg.Type, msg.MsgId);
            }
        }
    }

}
