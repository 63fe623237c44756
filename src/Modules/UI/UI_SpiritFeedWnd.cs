/*
 * A popup that lists spirit food items for one spirit and lets the player buy or use each one.
 * OnShowWnd takes a SpiritFeedingExData that carries the spirit id. InitData then gives every item
 * cell one food id, read once from config and cached. The cells call BuyFood or UseFood with that
 * id. BuyFood hides this popup and opens quick-buy. UseFood shows a wait indicator and sends a
 * feed request. The success or fail message clears the indicator, and a success also refreshes the
 * cells.
 */
using UnityEngine;
using Common.Messenger;
using ClientData;
using JallaRa.Network.Utility;
using Common;

namespace Modules.UI
{
    public sealed class UI_SpiritFeedWnd : UI_PopupWnd
    {
        [SerializeField]
        UI_Cell_FeedItem[] items;

        [SerializeField]
        UITextureEx tex_bg;

        /// <summary>
        /// Replaced on every show, and UseFood reads its spiritStrID; BuyFood uses a local of the
        /// same name and leaves this field alone.
        /// </summary>
        SpiritFeedingExData exData;
        /// <summary>
        /// Loaded from config on the first InitData and reused for all later shows and refreshes,
        /// so config changes after that are not picked up.
        /// </summary>
        uint[] feedItemIds;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_spirit_feed;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger.AddListener("OnSpiritFeedingSucceed", OnFeedingSucceed);
            Messenger<uint>.AddListener("OnSpiritFeedingFail", OnFeedingFail);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger.RemoveListener("OnSpiritFeedingSucceed", OnFeedingSucceed);
            Messenger<uint>.RemoveListener("OnSpiritFeedingFail", OnFeedingFail);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // A direct cast, so ExData of any other type throws InvalidCastException here.
            exData = (SpiritFeedingExData)wndData.ExData;

            tex_bg.SetMainTexture("CommonTex/", "panel_bg_new");

            InitData();
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();

            for (int i = 0, imax = items.Length; i < imax; ++i)
            {
                items[i].OnHide();
            }
        }

        void InitData()
        {
            if (feedItemIds == null)
            {
                feedItemIds = Config_t_common.Singleton.GetSpiritFoods();
            }

            // Cell i gets feedItemIds[i], so the config array must hold at least items.Length ids;
            // any extra ids are never shown.
            for (int i = 0, imax = items.Length; i < imax; ++i)
            {
                items[i].OnShow(feedItemIds[i], this);
            }
        }

        void OnClickClose(GameObject go)
        {
            CloseWnd();
        }

        public void BuyFood(uint itemID)
        {
            UIManager.HideUIWnd(UIID);

            // This local shadows the exData field; only the quick-buy data is built here.
            UI_QuickBuyWnd.QuickBuyExData exData = new UI_QuickBuyWnd.QuickBuyExData();
            exData.buyID = itemID;
            exData.buyCount = 1;

            UIManager.ShowUISync(UIFlag.ui_quick_buy, this.UIID, exData);
        }

        public void UseFood(uint itemID)
        {
            // The wait indicator stays up until OnFeedingSucceed or OnFeedingFail clears it.
            UIMessageMgr.ShowMsgWait(true, "");
            CSingleton<ClientSpirit>.Singleton.SendMsgFeeding(exData.spiritStrID, itemID);
        }

        void OnFeedingSucceed()
        {
            UIMessageMgr.ShowMsgWait(false, "");
            InitData();
        }

        void OnFeedingFail(uint resType)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            // The numeric result code is used directly as the localization key for the error text.
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(resType.ToString()));
        }

        public class SpiritFeedingExData
        {
            public bool isFold = false;
            public string spiritStrID;
        }
    }
}
