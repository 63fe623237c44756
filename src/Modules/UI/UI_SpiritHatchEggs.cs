/*
 * Runs the spirit hatch eggs screen. Awake wires the close button, snapshots the server time and
 * adds safe-area handling to the corner anchors and the two arrows. Start loads the background and
 * creates a single hatch pool cell from the template. While registered, the window listens for
 * hatch results. On result 0 it refreshes the coin display and the activity pool info, opens the
 * hatch feedback window with the reward list and refreshes the pool cell's times label. Any other
 * result shows a localized error. Closing the window reopens the window it came from for a few
 * known sources.
 */
using System.Collections;
using UnityEngine;
using JallaRa.Network.Utility;
using ClientData;
using Common.Messenger;
using System.Collections.Generic;
using System;
using Common;

namespace Modules.UI
{
    public sealed class UI_SpiritHatchEggs : UIWndBase
    {
        #region Attributes

        [SerializeField] GameObject   btnClose;
        [SerializeField] UITextureEx  bgTexture;
        [SerializeField] UI_Cell_SpiritHatchPool cell;
        [SerializeField] UIGrid       m_Grid;

        [SerializeField] GameObject   arrow_Left;
        [SerializeField] GameObject   arrow_Right;
        
        /// <summary>
        /// The only pool cell, created in LoadHatchPool; OnHatchRes null-checks it before
        /// refreshing.
        /// </summary>
        private UI_Cell_SpiritHatchPool m_showCellSpiritHatchPool;

        /// <summary>
        /// Server time read once in InitWndOnAwake.
        /// </summary>
        private DateTime        currentTime;
        /// <summary>
        /// Coroutine handle; StopMoving acts only when it is non-null.
        /// </summary>
        private IEnumerator     move;
        private int             totalPoolCount;

        public const string     PurpleArrow = "arrow_Purple";
        public const string     BlueArrow = "arrow_Blue";

        private float           timer;
        private float           tempTime;
        private Quaternion      targetQa;
        /// <summary>
        /// When true, OnHideWnd turns the empty message mask off on hide.
        /// </summary>
        private bool            isShowEmptyMash;
        
        #endregion

        #region Override
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_spirit_hatch_eggs;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(btnClose).onClick = OnClickBtnClose;
            currentTime = CSingleton<ClientPlayer>.Singleton.CurDtServerTime;
            
            // Left anchors get left safe-area handling and right anchors get right handling; the
            // top-right entry also passes a child path list. The paths are relative to this
            // window.
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_20/Anchor_TL"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_20/Anchor_TR"), ESafeArea.Right,new List<string>(){ "CurrencyRoot/Sprite_TopCurrencyBG" });
            SafeArea.AddComponent(transform.Find("Panel_17/ArrowLeft"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("Panel_17/ArrowRight"), ESafeArea.Right);
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();

            // Each AddListener is paired with a RemoveListener of the same delegate in
            // RemoveMessage, so handlers do not outlive the registration.
            Messenger<uint, List<ushort>>.AddListener("OnSpiritHatchRes", OnHatchRes);

            Messenger.AddListener("ItemRewardWndClose", OnRewardWndClose);

        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();

            Messenger<uint, List<ushort>>.RemoveListener("OnSpiritHatchRes", OnHatchRes);

            Messenger.RemoveListener("ItemRewardWndClose", OnRewardWndClose);
        }

        public override void InitWndOnStart()
        {
            base.InitWndOnStart();

            bgTexture.SetMainTexture("UI_BG/", "bg_hatch_eggs", true, false, false);

            LoadHatchPool();
        }

        void Update()
        {

        }
        #endregion

        #region Data
        
        private void LoadHatchPool()
        {
            // Clones the template cell under the grid and activates it, then has it load all its
            // data.
            GameObject go = NGUITools.AddChild(m_Grid.gameObject, cell.gameObject);
            go.SetActive(true);
            UI_Cell_SpiritHatchPool eggs = go.GetComponent<UI_Cell_SpiritHatchPool>();
            eggs.LoadAll();

            m_showCellSpiritHatchPool = eggs;
        }

        /// <summary>
        /// An empty string returns a fixed fallback date instead of being parsed. Any other string
        /// goes to Convert.ToDateTime, which throws FormatException if it cannot parse it.
        /// </summary>
        private DateTime ConvertStringToDateTime(string str)
        {
            if(str == "")
            {
                return Convert.ToDateTime("1921-09-06 00:00:00");
            }
            return Convert.ToDateTime(str);
        }

        /// <summary>
        /// The total owned count of whichever item the consume table lists as the hatch coin.
        /// </summary>
        private uint mySpriteHatchCoin
        {
            get
            {
                return CSingleton<ClientItem>.Singleton.GetItemAllCount(Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.SpriteHatchCoin));
            }
        }

        #endregion

        #region UI

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
        }

        int offset = 80;        

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // Drops the background texture reference while the window is hidden.
            bgTexture.mainTexture = null;

            if (isShowEmptyMash)
                UIMessageMgr.ShowMsgEmptyMask(false);
        }


        private void OnDragPool(GameObject go, Vector2 vector)
        {
            StopMoving();
        }

        private void OnClickPool(GameObject go)
        {
            StopMoving();
        }

        /// <summary>
        /// Does nothing if no movement coroutine is set. Otherwise it stops the coroutine and
        /// re-enables grid centering and both arrow colliders.
        /// </summary>
        void StopMoving ()
        {
            if(move != null)
            {
                StopCoroutine(move);
                m_Grid.GetComponent<UICenterOnChild>().enabled = true;
                arrow_Right.GetComponent<BoxCollider>().enabled = true;
                arrow_Left.GetComponent<BoxCollider>().enabled = true;
            }
        }

        #endregion

        #region BtnClick
        /// <summary>
        /// Hides this window first, then reopens the previous window for spirit, growth guide and
        /// newflash. Coming from the world window, or from any other window, nothing is reopened.
        /// </summary>
        private void OnClickBtnClose(GameObject go)
        {
            UIManager.HideUIWnd(UIID);
            if (PreUIID == UIFlag.ui_spirit)
            {
                UIManager.ShowUISync(UIFlag.ui_spirit);
            }
            else if (PreUIID == UIFlag.ui_world)
            {

            }
            else if (PreUIID == UIFlag.ui_guide_growth)
            {
                UIManager.ShowUISync(UIFlag.ui_guide_growth);
            }
            else if (PreUIID == UIFlag.ui_newflash)
            {
                UIManager.ShowUISync(UIFlag.ui_newflash);
            }
        }

        #endregion

        #region Reawrd

        void OnRewardWndClose()
        {
            
        }

        static int nearIndex = 1;

        /// <summary>
        /// resType 0 is success and listRewards is passed on unchanged to the feedback window.
        /// </summary>
        void OnHatchRes(uint resType, List<ushort> listRewards)
        {
            if (0 == resType)
            {
                Messenger.Broadcast("OnRefreshSpriteHatchCoin");
                CSingleton<ClientActivity>.Singleton.RefreshActivityHatchPoolInfo();
                UIManager.ShowUISync(UIFlag.ui_spirit, UIFlag.ui_spirit_showhatchfeedback, UIFlag.none, false, listRewards);
                if (m_showCellSpiritHatchPool != null)
                {
                    m_showCellSpiritHatchPool.RefreshTimesLabel();
                }
            }
            else
            {
                // A non-zero code becomes the localization key as text, e.g. 1203 looks up "1203".
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(resType.ToString()));
            }
        }

        #endregion
    }
}
