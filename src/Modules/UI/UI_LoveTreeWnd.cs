/*
 * Drives the love tree window. On show it hides the previous window, the world map and the world
 * window, and waits for the tree model to load. The one and ten buttons spend love tree coins; if
 * coins are short, they offer the quick buy window instead. The server reply arrives through
 * Messenger and either plays the tree animation before the reward window or opens that window at
 * once, depending on a static skip-animation toggle. The back button restores whichever screen led
 * here.
 */
using System.Collections;
using System.Collections.Generic;
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public sealed class UI_LoveTreeWnd : UIWndBase
    {
        [SerializeField]
        private GameObject m_btnBack;        
        [SerializeField]
        private UITexture m_txBG;
        [SerializeField]
        private GameObject m_btnOne;        
        [SerializeField]
        private GameObject m_btnTen;
        [SerializeField]
        private GameObject m_rewardBtn;

        [SerializeField]
        private GameObject m_animBtn;
        [SerializeField]
        private UISprite m_AnimSelectBtn;


        [SerializeField]
        private GameObject m_Panel;

        /// <summary>
        /// Holds the rewards from the latest successful reply until ShowRewardWnd runs, which may
        /// be after the tree animation ends.
        /// </summary>
        private List<RewardItemElem> m_ListRewards;
        private uint m_SelectedID;
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_lovetree;
        }

        public override void InitWndOnAwake() 
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_btnBack).onClick = OnClickGoBack;
            UIEventListener.Get(m_btnOne).onClick = OnClickBtnOne;
            UIEventListener.Get(m_btnTen).onClick = OnClickBtnTen;
            UIEventListener.Get(m_rewardBtn).onClick = OnClickShowReward;
            UIEventListener.Get(m_animBtn).onClick = OnClickShowAnim;
            // The paths are relative to this window's root, so they depend on the prefab's
            // hierarchy names.
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency_Sprite/Panel_20/Anchor_TL"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency_Sprite/Panel_20/Anchor_TR"), ESafeArea.Right, new List<string>() { "CurrencyRoot/Sprite_TopCurrencyBG" });
            SafeArea.AddComponent(transform.Find("Panel_15/Main/AnimSprite"), ESafeArea.Right, null, true, ESafeAreaOffset.ThirdFourth);
            SafeArea.AddComponent(transform.Find("Panel_15/Main/ButtomRight"), ESafeArea.Right);

        }



        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // RemoveMessage must remove these same handlers with the same keys, or a closed window
            // would keep receiving replies.
            Messenger<uint, List<RewardItemElem>>.AddListener(ClientCouple.str_LoveTreeReawrdRes, OnWateringCallback);
            Messenger<EADType>.AddListener("Str_ActivityADRes", ActivityADRes);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<uint, List<RewardItemElem>>.RemoveListener(ClientCouple.str_LoveTreeReawrdRes, OnWateringCallback);
            Messenger<EADType>.RemoveListener("Str_ActivityADRes", ActivityADRes);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // OnHideWnd reactivates this same window, so PreUIID must resolve to a window both
            // when showing and when hiding.
            UIManager.GetUIWnd(PreUIID).gameObject.SetActive(false);

            // A grey point means the animation will play; the selected point means it is skipped,
            // matching the toggle in OnClickShowAnim.
            if (isShowAnim)
            {
                m_AnimSelectBtn.spriteName = "point_grey";
            }
            else
            {
                m_AnimSelectBtn.spriteName = "point_selected";
            }


            SetActiveByRoot(true);

            // The coroutine only starts the model load and polls IsLoadFinished each frame;
            // nothing follows the loop.
            StartCoroutine(InitData());

            // The world map is turned back on only in OnClickGoBack's branch with no room window.
            AppInterface.GUIModule.WorldMapCtrl.SetActive(false);

            UIWndBase WorldWnd = UIManager.GetUIWnd(UIFlag.ui_world);
            if (null != WorldWnd)
            {
                WorldWnd.SetActiveByRoot(false);
            }
        }

        IEnumerator InitData()
        {
            AppInterface.GUIModule.loveTreeCtrl.LoadModel();

            while (false == AppInterface.GUIModule.loveTreeCtrl.IsLoadFinished)
            {
                yield return null;
            }
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();

            m_txBG.mainTexture = null;

            UIManager.GetUIWnd(PreUIID).gameObject.SetActive(true);
            UIWndBase WorldWnd = UIManager.GetUIWnd(UIFlag.ui_world);
            if (null != WorldWnd)
            {
                WorldWnd.SetActiveByRoot(true);
            }
        }

        /// <summary>
        /// Because this is static, the animation choice survives closing, destroying and reopening
        /// this window.
        /// </summary>
        private static bool isShowAnim = true;
        void OnDestroy()
        {
            // Destroying this window also destroys the love tree model through the GUI module.
            AppInterface.GUIModule.DestroyLoveTree();
        }

        void RefreshCellSelectedState()
        {
            Item_t_wish_pool item = Config_t_wish_pool.Singleton.GetConfig(m_SelectedID);
        }


        void OnClickCell(GameObject go)
        {
            UI_Cell_ThemeItem curItem = go.GetComponent<UI_Cell_ThemeItem>();
            // Objects without a UI_Cell_ThemeItem and clicks on the already selected ID are
            // ignored.
            if (null != curItem && curItem.m_ID != m_SelectedID)
            {
                m_SelectedID = curItem.m_ID;
                RefreshCellSelectedState();
            }
        }

        void OnClickShowReward(GameObject go)
        {
            List<ClientItemData> listRewards = new List<ClientItemData>();
            // The dictionary serves as a set of item IDs, so a repeated item keeps the count of
            // its first drop entry. Example: entries A×2, B×1, A×5 preview as A×2 and B×1.
            Dictionary<uint, uint> dictDropItems = new Dictionary<uint, uint>();
            var dropData = Config_t_drop.Singleton.GetConfig(ClientCouple.Singleton.GetLoveTreeRewardDropId());
            for (int i = 0; i < dropData.m_DropData.Count; i++)
            {
                if (dictDropItems.ContainsKey(dropData.m_DropData[i].ItemID))
                {
                    continue;
                }
                dictDropItems.Add(dropData.m_DropData[i].ItemID, 1);
                listRewards.Add(ClientItemData.CreateItem(dropData.m_DropData[i].ItemID, (uint)dropData.m_DropData[i].ItemCount));
            }
            UI_ItemRewardPreviewWnd.Create(listRewards.ToArray());
        }

        void OnClickGoBack(GameObject go)
        {
            // Inside a room, the room window is restored, and the task window is reopened if it
            // led here. Otherwise, the task, growth guide or newflash source is reopened and the
            // world map comes back. Either way, this window hides afterwards.
            UIWndBase roomWnd = CommonFunJump.Singleton.GetCurrentRoomUIWnd();
            if (null != roomWnd)
            {
                roomWnd.SetActiveByRoot(true);
                if (PreUIID == UIFlag.ui_task)
                {
                    UIManager.ShowUISync(UIFlag.ui_task);
                }
            }
            else
            {
                if (PreUIID == UIFlag.ui_task)
                {
                    UIManager.ShowUISync(UIFlag.ui_task, UIFlag.ui_task, UIID, true, null);
                }
                else if (PreUIID == UIFlag.ui_guide_growth)
                {
                    UIManager.ShowUISync(UIFlag.ui_guide_growth);
                }
                else if(PreUIID == UIFlag.ui_newflash)
                {
                    UIManager.ShowUISync(UIFlag.ui_newflash);
                }
                AppInterface.GUIModule.WorldMapCtrl.SetActive(true);
            }
            UIManager.HideUIWnd(UIID);
        }

        void OnClickSelectExchange(GameObject go)
        {
            // Opens the wishing well window with the star exchange and UIID as extra arguments,
            // then deactivates this window's object without hiding it through UIManager.
            UIManager.ShowUISync(UIFlag.ui_wishingwell, UIFlag.ui_star_exchange, UIID);
            CachedGameObject.SetActive(false);
        }

        void OnClickBtnOne(GameObject go)
        {
                // The argument is the coin cost: one watering costs 1 coin and ten waterings cost
                // 10.
                Watering(1);
        }

        void OnClickBtnTen(GameObject go)
        {
                Watering(10);
        }
        
        void Watering(uint totalPrice)
        {
            // m_Panel stays active until the request ends; ShowRewardWnd, an error reply or either
            // message box button turns it off.
            m_Panel.SetActive(true);

            uint myCoinCount = ClientCouple.Singleton.LoveTreeCoinCount;

            var coinConsumeType = Config_t_consume.eConsumeItemType.LoveTreeCoin;
            uint itemId = Config_t_consume.Singleton.GetConsumeItemID(coinConsumeType);
            // Example: with 3 coins, pressing ten fails this check, and OK opens quick buy for 10
            // - 3 = 7 coin items.
            if (myCoinCount < totalPrice)
            {
                Item_t_item itemData = Config_t_item.Singleton.GetConfig(itemId);
                if (null == itemData)
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("ItemError_34"));
                    return;
                }

                var itemName = itemData.f_Name;
                UIMessageMgr.ShowMessageBoxOKCancel(string.Format(Localization.Get("CoinDontEnough"), itemName), () =>
                 {
                    var info = new UI_QuickBuyWnd.QuickBuyExData();
                    info.buyID = itemId;
                    info.buyCount = totalPrice - myCoinCount;
                    UIManager.ShowUISync(UIFlag.ui_quick_buy, info);
                    m_Panel.SetActive(false);
                 }, () =>
                 {
                     m_Panel.SetActive(false);
                 });
                return;
            }
            // This is reached only with enough coins. The server's answer comes back on
            // str_LoveTreeReawrdRes to OnWateringCallback.
            ClientCouple.Singleton.SendMsgWatering(totalPrice);
        }

        private void OnWateringCallback(uint code, List<RewardItemElem> listItem)
        {

            UIMessageMgr.ShowMsgWait(false);
            // A nonzero code is itself the localization key for the error text.
            if (code != 0)
            {
                m_Panel.SetActive(false);
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(code.ToString()));
            }
            else
            {
                m_ListRewards = listItem;

                if (isShowAnim)
                {
                    // ShowRewardWnd is passed as the completion callback, so m_Panel stays active
                    // through the whole animation.
                    AppInterface.GUIModule.loveTreeCtrl.ShowAnim(ShowRewardWnd);

                }
                else
                {
                    ShowRewardWnd();
                }


                // The broadcast runs right after the reply on every success, before any animation
                // finishes, so coin displays refresh before the reward window appears.
                Messenger.Broadcast("OnRefreshLoveTreeCoin");
            }
        }

        void ShowRewardWnd()
        {
            m_Panel.SetActive(false);

            // The rewards are passed with this window's ID to the item reward window.
            UIManager.ShowUISync(UIFlag.ui_item_reward, UIID, m_ListRewards);
        }

        private void OnItemRewardWndClose()
        {

        }

        void OnClickShowAnim(GameObject go)
        {
            // This flips the static toggle and swaps the indicator sprite to match the convention
            // used in OnShowWnd.
            if (isShowAnim)
            {
                isShowAnim = false;

                m_AnimSelectBtn.spriteName = "point_selected";

            }
            else
            {
                isShowAnim = true;
                m_AnimSelectBtn.spriteName = "point_grey";
            }
        }


        private void ActivityADRes(EADType type)
        {
            // Any ad result, whatever its type, triggers a single watering, which still goes
            // through the coin check.
            Watering(1);
        }
    }
}
