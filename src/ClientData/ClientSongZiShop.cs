/*
 * Holds client state for a timed shop. A server push opens the shop and stores its start time,
 * charge id, refresh count and reward list. The refresh and first-open requests update parts of
 * that state in their reply callbacks. Update compares the start time plus durations from the
 * first config row with the saved server time to hide the shop when its open time runs out and to
 * switch the red point. Changes reach the UI as Messenger broadcasts, and RegisterMessage has to
 * run before pushes can arrive.
 */
using Common;
using static Common.AppInterface;
using Common.Messenger;
using Modules.UI;
using System.Collections.Generic;
using JallaRa;
using JallaRa.Network.Utility;

namespace ClientData
{
    public class ClientSongZiShop :CSingleton<ClientSongZiShop>, IClentDataProcesser
    {
        public const string clientSongZiShopIsShow = "clientSongZiShopIsShow";
        public const string clientOpenSongZiShop = "clientOpenSongZiShop";
        public const string clientSongZiShopRefresh = "clientSongZiShopRefresh";
        private bool m_isOpen = false;
        private bool m_showRedPoint = false;
        private uint m_opentime = 0;
        private uint m_chargeId = 0;
        private byte m_freshtimes= 0;
        private List<RewardItemElem> m_listrewards = null;

        private float timer = 0;
        /// <summary>
        /// This is a field initializer, so the shop config table must be loaded before the
        /// singleton is first created; only its first row is used.
        /// </summary>
        private Item_t_pinenuts_shop config = Config_t_pinenuts_shop.Singleton.Array[0];
        /// <summary>
        /// Replaced entirely by each push; a refresh overwrites only its m_rGift.
        /// </summary>
        public  PinenutsShopDataInfo _pinenutsShopDataInfo = new PinenutsShopDataInfo();
        public uint Opentime { get { return m_opentime; } }
        public bool isOpen { get { return m_isOpen; } }
        public bool ShowRedPoint { get { return m_showRedPoint; } }
        public uint ChargeId { get { return m_chargeId; } }
        public byte FreshTimes { get { return m_freshtimes; } }
        public List<RewardItemElem> ListRewards { get { return m_listrewards; } }

        /// <summary>
        /// 注册网络协议响应回调
        /// </summary>
        public void RegisterMessage()
        {
            ClientHandle.RegMsg_SynActivitySongZiShop(OnPushMsgSynSongZiShop);
            ClientHandle.RegMsg_BuyPinenutsShopGiftRes(OnPushMsgBuyPinenutsShopGift);
        }

        /// <summary>
        /// 移除系统消息回调注册
        /// </summary>
        public void RemoveMessage()
        {
            ClientHandle.RemoveSongZiShopRegisterMsg();
        }

        private void OnPushMsgSynSongZiShop(GameMsg_S2C_PushPineutsShopInfo msg)
        {
            m_isOpen = true;
            m_opentime = msg._dataInfo.m_nStartTime;
            m_chargeId = msg._dataInfo.m_rGift.m_nRechargeID;
            m_freshtimes = msg._dataInfo.m_nRefreshNum;
            m_listrewards = msg._dataInfo.m_rGift.m_listProgress;
            // This broadcast fires before _pinenutsShopDataInfo is replaced, so a listener that
            // reads it during the broadcast still sees the previous info.
            Messenger<bool>.Broadcast(clientSongZiShopIsShow,true);
            _pinenutsShopDataInfo = msg._dataInfo;
        }

        private void OnPushMsgBuyPinenutsShopGift(GameMsg_S2C_BuyPinenutsShopGiftRes obj)
        {
            // The purchase reply itself is not read; the reward window shows ListRewards from the
            // last push or refresh, which is null if neither has arrived.
            UI_ItemRewardWnd.Create(ListRewards, UIFlag.none);
        }

        #region 刷新
        public void SendMsgRefreshPineutsShopInfo()
        {
            UIMessageMgr.ShowMsgWait(true, "");
            ClientHandle.SendMsg_RefreshPineutsShopInfo(SendRefreshPineutsShopInfoRes);
        }

        private void SendRefreshPineutsShopInfoRes(object obj)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            GameMsg_S2C_RefreshPineutsShopInfoRes result = (GameMsg_S2C_RefreshPineutsShopInfoRes)obj;
            if(result.m_nMsgCode == 0)
            {
                // On success the charge id, refresh count, stored reward list and the gift that a
                // reopened window shows all change.
                m_chargeId = result.m_rGift.m_nRechargeID;
                m_listrewards = result.m_rGift.m_listProgress;
                _pinenutsShopDataInfo.m_rGift = result.m_rGift;
                m_freshtimes = result.m_nRefreshNum;
                Messenger<GameMsg_S2C_RefreshPineutsShopInfoRes>.Broadcast(clientSongZiShopRefresh, result);
            }
            else
            {
                // The error code, turned into a string, is the localization key for the message
                // text.
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(result.m_nMsgCode.ToString()), null, null);
            }
        }
        #endregion
        
        public void SendMsgFirstOpenPinenutsShop()
        {
            UIMessageMgr.ShowMsgWait(true, "");
            ClientHandle.SendMsg_FirstOpenPinenutsShop(SendFirstOpenPinenutsShopRes);
        }

        private void SendFirstOpenPinenutsShopRes(object obj)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            GameMsg_S2C_FirstOpenPinenutsShopRes result = (GameMsg_S2C_FirstOpenPinenutsShopRes)obj;
            // Only the start time changes, and m_isOpen is left as is, so Update acts on this time
            // only after a push has marked the shop open.
            m_opentime = result.m_nStartTime;
            Messenger.Broadcast(clientOpenSongZiShop);
        }

        /// <summary>
        /// 检查开放时间和红点
        /// </summary>
        public void Update()
        {
            if (m_isOpen && m_opentime != 0)
            {
                if ((m_opentime + config.f_OpenTime - CSingleton<ClientPlayer>.Singleton.SavedServerTime) <= 0)
                {
                    // For example, with start 1000, f_OpenTime 600 and server time 1600, the sum
                    // is 0, so the shop hides its button, closes its window and clears m_isOpen,
                    // which stops later Update calls from repeating this.
                    Messenger<bool>.Broadcast(clientSongZiShopIsShow, false);
                    //隐形按钮时 关闭页面
                    UIManager.HideUIWnd(UIFlag.ui_pinenuts_shop);
                    m_isOpen = false;
                }
                //红点时间内显示红点
                if ((m_opentime + config.f_PointTime - CSingleton<ClientPlayer>.Singleton.SavedServerTime) > 0)
                {
                    // For example, with start 1000 and f_PointTime 300, server time 1200 leaves
                    // 100 and the red point shows; at 1300 it turns off. The check still runs in
                    // the same call that closes the shop.
                    m_showRedPoint = true;
                }
                else
                {
                    m_showRedPoint = false;
                }
            }
        }
        /// <summary>
        /// 退出游戏回调
        /// </summary>
        public void ClearData()
        {

        }
    }
}
