/*
 * Routes four shop-related server messages to subscriber callbacks: RegMsgConstruct registers
 * their constructors with the client's message map, ContainsMsgProcesser claims their id range,
 * and DispatchMsg invokes the delegate field matching each message's type.
 */
using UnityEngine;
using JallaRa.Network.Utility;

namespace JallaRa.Network
{
    public class SongZiShopProgresser:IMsgProcesser
    {
        /// <summary>
        /// Callers assign these delegates; DispatchMsg skips any left null, so a result with no
        /// subscriber is dropped.
        /// </summary>
        public System.Action<JallaRa.GameMsg_S2C_PushPineutsShopInfo> GetSongZiShopRes;
        /// <summary>
        /// Receives the message as a plain object, so handlers must cast it themselves.
        /// </summary>
        public System.Action<object> OnSendMsg_RefreshPineutsShopInfoRes;
        public System.Action<object> OnSendMsg_FirstOpenPinenutsShopRes;
        public System.Action<JallaRa.GameMsg_S2C_BuyPinenutsShopGiftRes> GetSongZiShopRewardRes;
        
        public void RegMsgConstruct()
        {            
            // Registers constructors for exactly the four types DispatchMsg handles.
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_PushPineutsShopInfo, JallaRa.GameMsg_S2C_PushPineutsShopInfo.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_RefreshPineutsShopInfoRes, JallaRa.GameMsg_S2C_RefreshPineutsShopInfoRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_FirstOpenPinenutsShopRes, JallaRa.GameMsg_S2C_FirstOpenPinenutsShopRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_BuyPinenutsShopGiftRes, JallaRa.GameMsg_S2C_BuyPinenutsShopGiftRes.CreateMsg);
        }


        public bool ContainsMsgProcesser(ushort msgId)
        {
            // Claims every id whose high byte is 0x39: 0x3905 masks to 0x3900 and matches, while
            // 0x3A05 does not.
            if((msgId&0xff00)==0x3900)
            {
                return true;
            }

            return false;
        }
        
        public void DispatchMsg(GameMsgBase msg)
        {
            if (msg.Type == GameMsgType.MSG_S2C_PushPineutsShopInfo)
            {
                // The as cast yields null if the object is not this type, and the callback then
                // receives null.
                GetSongZiShopRes?.Invoke(msg as JallaRa.GameMsg_S2C_PushPineutsShopInfo);
            } else if (msg.Type ==GameMsgType.MSG_S2C_RefreshPineutsShopInfoRes)
            {
                OnSendMsg_RefreshPineutsShopInfoRes?.Invoke(msg);
            } else if (msg.Type == GameMsgType.MSG_S2C_FirstOpenPinenutsShopRes)
            {
                OnSendMsg_FirstOpenPinenutsShopRes?.Invoke(msg);
            } else if (msg.Type == GameMsgType.MSG_S2C_BuyPinenutsShopGiftRes)
            {
                GetSongZiShopRewardRes?.Invoke(msg as JallaRa.GameMsg_S2C_BuyPinenutsShopGiftRes);
            }
            else
            {
                // Ids inside the claimed range that match none of the four types end up here and
                // are only logged.
                CSingleton<CTrace>.Singleton.warn("SongZiShopProgresser ingore msg, msg type = {0}, msg id = {1}", msg.Type, msg.MsgId);
            }
        }
        
    }//end of class SongZiShopProgresser

}//end of namespace
