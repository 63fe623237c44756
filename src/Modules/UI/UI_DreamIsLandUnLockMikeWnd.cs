/*
 * Lets the player buy microphone unlock time for the island, choosing a purchase count from 1 to a
 * configured maximum. The slider and the plus and minus buttons all change the count; m_btnChange
 * lets the button handlers override the value the slider would compute. Every change goes through
 * OnSliderChange, which refreshes the cost and hours labels. Buying checks the player's currency,
 * which OnShowWnd sets to gem, and sends the unlock request. The window closes when the
 * UnlockChatRes event fires; RegisterMessage and RemoveMessage subscribe and unsubscribe that
 * handler.
 */
using System;
using UnityEngine;
using ClientData;
using JallaRa.Network.Utility;
using JallaRa;

namespace Modules.UI
{
    public class UI_DreamIsLandUnLockMikeWnd : UIWndBase
    {
        [SerializeField] private GameObject m_BtnClose = null;
        [SerializeField] private BackAndForthWindow m_anim;
        [SerializeField] private UISprite m_SpriteMask;
        [SerializeField] private Transform m_transWndBg;
        [SerializeField] private UILabel m_LabelBuyLimit;
        [SerializeField] private UITextureEx panelBG;
        [SerializeField] private UILabel m_buyLevel;
        [SerializeField] private UILabel m_buyCostNumLabel;
        [SerializeField] private GameObject m_btnAdd;
        [SerializeField] private GameObject m_btnDel;
        [SerializeField] private UISlider m_sliderValue;
        [SerializeField] private GameObject m_btnBuy;
        [SerializeField] private GameObject m_sliderTopObj;
        [SerializeField] private UISprite m_SpriteCurrencyType;

        ClientData.MallCurrencyType m_CurrencyType;
        Item_t_partyisland_constant m_buyCost;

        /// <summary>
        /// Held between 1 and m_maxBuyLevel once the slider or a button has changed it; OnShowWnd
        /// does not reset it, so the slider is placed from whatever value it already holds.
        /// </summary>
        int m_currentBuyLevel;
        int m_maxBuyLevel;
        /// <summary>
        /// Set by the plus and minus handlers just before they move the slider, so OnSliderChange
        /// keeps their count instead of re-deriving it from the float; cleared after every change.
        /// </summary>
        bool m_btnChange;

        public static void Create()
        {
            UIManager.ShowUISync(UIFlag.ui_dream_is_land, UIFlag.ui_dreamisland_unlockmike, UIFlag.none, false);
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_dreamisland_unlockmike;
        }
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            // Closing is deferred: Close is assigned to the animation's OnHide callback instead of
            // being called directly.
            UIEventListener.Get(m_BtnClose).onClick = (GameObject go) =>
            {
                m_anim.Hide();
                m_anim.OnHide = this.Close;
            };
            EventDelegate.Set(m_sliderValue.onChange, OnSliderChange);
            UIEventListener.Get(m_btnAdd).onClick = OnClickAdd;
            UIEventListener.Get(m_btnDel).onClick = OnClickDel;
            UIEventListener.Get(m_btnBuy).onClick = OnClickBuyLevel;

        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            CSingleton<ClientDreamIsLand>.Singleton.UnlockChatRes += OnUnLockChatRes;
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            CSingleton<ClientDreamIsLand>.Singleton.UnlockChatRes -= OnUnLockChatRes;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            SetCurrencyType(1);
            panelBG.SetMainTexture("CommonTex/", "panel_bg_new", true, false, false);
            //  Window Scaling Show
            m_transWndBg.localScale = new Vector3(0.1f, 0.1f, 1);
            // The mask starts fully transparent, matching the shrunken background above.
            m_SpriteMask.color = new Color(1, 1, 1, 0);
            InitSliderValue();
        }

        void InitSliderValue()
        {
            // Only the first row of the constant table is used; its f_SelectMax is truncated to
            // int to give the upper bound for the count.
            m_buyCost = Config_t_partyisland_constant.Singleton.Array[0];
            m_maxBuyLevel = (int)(m_buyCost.f_SelectMax);
            m_sliderTopObj.transform.localPosition = new Vector3(-173, 0, 0);
            m_sliderValue.value = ((float)m_currentBuyLevel) / (float)m_maxBuyLevel;
            // The end-position correction runs again 0.1 seconds later through Unity's Invoke,
            // besides the call made on each slider change.
            Invoke("RectifySliderShow", 0.1f);
        }

        void RectifySliderShow()
        {
            //  修复进度条值拖动较小时图标上部分露出
            if (m_sliderValue.value < 0.06f)
            {
                m_sliderTopObj.transform.localPosition = new Vector3(-173, 0, 0);
            }
            //  修复进度条值拖动大时图片显示不全
            if (m_sliderValue.value > 0.93f)
            {
                m_sliderTopObj.transform.localPosition = new Vector3(171, 0, 0);
            }
        }

        void OnSliderChange()
        {
            //  if the value is changed by clicking the plus or minus button, then the value is determined by the btn click function
            if (!m_btnChange)
            {
                // The slider fraction maps to a count and is then clamped. With a maximum of 10, a
                // value of 0.37 gives floor(3.7) = 3, 0 is raised to 1, and 1.0 gives 10.
                m_currentBuyLevel = (int)Math.Floor(m_sliderValue.value * m_maxBuyLevel);
                m_currentBuyLevel = m_currentBuyLevel > m_maxBuyLevel ? m_maxBuyLevel : m_currentBuyLevel;
                m_currentBuyLevel = m_currentBuyLevel < 1 ? 1 : m_currentBuyLevel;
            }
            m_btnChange = false;
            RefreshTextShow();
            RectifySliderShow();
        }
        //  information is displayed on the window
        void RefreshTextShow()
        {
            //  the unlock time (s)
            var temp = (int)(m_buyCost.f_unlockchattime) * m_currentBuyLevel / 3600;
            var costNum = m_buyCost.f_unlockchatcost;
            // The displayed price is count × f_unlockchatcost, the same product the buy handler
            // checks against the player's currency.
            m_LabelBuyLimit.text = string.Format(Localization.Get("[6995F6]花费[FE6BCF]{0}[-]钻石，可在派对岛中解锁[FE6BCF]{1}[-]小时的麦克风权限[-]"), m_currentBuyLevel*costNum, temp);
            m_buyLevel.text = string.Format(Localization.Get("[596B86]购买次数[-][ff7b06]{0}[-]"), m_currentBuyLevel);
            m_buyCostNumLabel.text = string.Format(Localization.Get("[ff7b06]{0}[-][596B86]钻石[-]"), m_currentBuyLevel * costNum);
        }

        //  plus one button
        void OnClickAdd(GameObject go)
        {
            m_currentBuyLevel++;
            if (m_currentBuyLevel > m_maxBuyLevel)
            {
                m_currentBuyLevel = m_maxBuyLevel;
            }
            m_btnChange = true;
            // Moving the slider raises OnSliderChange, which refreshes the labels while
            // m_btnChange keeps this count.
            m_sliderValue.value = ((float)m_currentBuyLevel) / (float)m_maxBuyLevel;
        }

        //  the function of subtracting one button
        void OnClickDel(GameObject go)
        {
            m_currentBuyLevel--;
            if (m_currentBuyLevel < 1)
            {
                m_currentBuyLevel = 1;
            }
            m_btnChange = true;
            // Like the plus button, this relies on the slider change event to refresh the labels.
            m_sliderValue.value = ((float)m_currentBuyLevel) / (float)m_maxBuyLevel;
        }
        //  setting currency types
        public void SetCurrencyType(uint type)
        {
            // Any value other than 1, 2 or 3 leaves the previous currency and icon unchanged.
            if (type == 1)
            {
                m_CurrencyType = ClientData.MallCurrencyType.MallCurrencyType_Gem;
                m_SpriteCurrencyType.spriteName = "new/gem";
            }
            else if (type == 2)
            {
                m_CurrencyType = ClientData.MallCurrencyType.MallCurrencyType_Pt;
                m_SpriteCurrencyType.spriteName = "new/pt";
            }
            else if (type == 3)
            {
                m_CurrencyType = ClientData.MallCurrencyType.MallCurrencyType_Gold;
                m_SpriteCurrencyType.spriteName = "new/gold";
            }
        }

        //  the function that responds to the buy button
        void OnClickBuyLevel(GameObject go)
        {
            uint buyCount = (uint)m_currentBuyLevel;
            //  determine if you have enough currency and go to the exchange page if you don't have it
            if (!CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnoughAndTurnBuy(m_CurrencyType, (uint)m_buyCost.f_unlockchatcost * buyCount))
            {
                return;
            }
            // The window stays open after sending; it closes only when OnUnLockChatRes runs.
            CSingleton<ClientDreamIsLand>.Singleton.SendDreamIslandUnlockChat(buyCount);
        }

        void OnUnLockChatRes()
        {
            // Any UnlockChatRes event closes the window, because the handler takes no result to
            // inspect.
            Close();
        }
    }
}
