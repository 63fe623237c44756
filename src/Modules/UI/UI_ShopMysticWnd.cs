/*
 * Mystic shop popup. Opening it wires the buy button and requests the shop list, and the list
 * reply builds one tab per available entry and selects the first. Selecting a tab fills the name,
 * prices, countdown, buy or can't-buy button and the item grid. It also records the reward list
 * and whether the player already owns a listed item of f_Type1 0 or 2. Buying goes straight to the
 * server, or through the repeat-buy tip when such an item is owned; a successful reply opens the
 * reward window, and that window's close message re-requests the list so the tabs are rebuilt.
 */
using System;
using System.Collections.Generic;
using ClientData;
using Common.Messenger;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public sealed class UI_ShopMysticWnd : UI_PopupWnd
    {
        [SerializeField]
        private GameObject tagRoot;

        [SerializeField]
        private GameObject tagPrefab;

        [SerializeField]
        private GameObject contentObj;

        [SerializeField]
        private GameObject btn_Buy;
        
        [SerializeField]
        private GameObject btn_CantBuy;

        [SerializeField]
        private UILabel lbl_OriginalPrice;

        [SerializeField]
        private UILabel lbl_CurrentPrice;

        [SerializeField]
        private UILabel lbl_ShopName;

        [SerializeField]
        private UI_LabelCountDown lbl_LeftTime;

        [SerializeField]
        private UIScrollView itemView;

        [SerializeField]
        private UICenterGrid itemCenterGrid;

        private uint selectedShopID;

        /// <summary>
        /// End time of the selected entry, copied from the config's f_Times, which the list reply
        /// fills from the server data.
        /// </summary>
        private int endTime;

        private static string strTimeFormat = "{0:D2}:{1:D2}:{2:D2}";

        private List<UI_Cell_ShopMysticTag> tagList = new List<UI_Cell_ShopMysticTag>();

        private List<GoodsItemCtrl> shopItemPools = new List<GoodsItemCtrl>();

        private List<RewardItemElem> rewardList = new List<RewardItemElem>();

        //购买的道具数量
        private uint itemCount;
        //判定是否重复购买
        private bool isHave;

        public static void CreateUI()
        {
            UIManager.ShowUISync(UIFlag.ui_shop_mystic);
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_shop_mystic;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger.AddListener("clientMysticShopGetMysticList", OnGetMysticShopGetMysticListFinish);
            Messenger<uint, byte>.AddListener("clientMysticShopBuyMystic", BuyMysticFinish);
            Messenger.AddListener("ItemRewardWndClose", Refresh);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger.RemoveListener("clientMysticShopGetMysticList", OnGetMysticShopGetMysticListFinish);
            Messenger<uint, byte>.RemoveListener("clientMysticShopBuyMystic", BuyMysticFinish);
            Messenger.RemoveListener("ItemRewardWndClose", Refresh);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            UIEventListener.Get(btn_Buy).onClick = BuyMystic;
            CSingleton<ClientMysticShop>.Singleton.SendGetActivityMystic();
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // The pool list is cleared after hiding, so the next tab draw creates fresh controls.
            for (int i = 0; i < shopItemPools.Count; i++)
            {
                shopItemPools[i].Hide();
            }
            shopItemPools.Clear();
        }

        private void OnGetMysticShopGetMysticListFinish()
        {
            // A missing or empty shop list closes the window without building any tabs.
            if(CSingleton<ClientMysticShop>.Singleton.mysticDic == null || CSingleton<ClientMysticShop>.Singleton.mysticDic.Count == 0)
            {
                Close();
                return;
            }
            CleanTagList();
            selectedShopID = 0;
            Item_t_shop_mystic[] configArray = Config_t_shop_mystic.Singleton.Array;
            // cellHeight is negated so tabs stack downward: with a cellHeight of 80 the tabs sit
            // at y 0, -80 and -160.
            float tagHeight = tagRoot.GetComponent<UIGrid>().cellHeight * -1f;
            int count = 0;
            DateTime tempTime;
            foreach (var kvp in CSingleton<ClientMysticShop>.Singleton.mysticDic)
            {
                Item_t_shop_mystic config = System.Array.Find(configArray, s => s.f_ShopID == kvp.Key);
                if (config != null)
                {
                    // If f_Value does not parse, tempTime is DateTime.MinValue and the entry
                    // counts as started.
                    DateTime.TryParse(config.f_Value, out tempTime);
                    if (CSingleton<ClientPlayer>.Singleton.CurDtServerTime > tempTime)
                    {
                        // The server value for this shop is written onto the config entry, and
                        // ChooseOneTag later reads it as the end time.
                        config.f_Times = kvp.Value;

                        GameObject tagGo = NGUITools.AddChild(tagRoot, tagPrefab);
                        UI_Cell_ShopMysticTag info = tagGo.GetComponent<UI_Cell_ShopMysticTag>();
                        info.Init(config, ChooseOneTag);
                        tagGo.transform.localPosition = new Vector3(0, count * tagHeight);
                        count += 1;
                        tagList.Add(info);
                    }
                }
            }
            // If every entry was skipped the window closes; the red point is hidden in either
            // case.
            if (tagList.Count > 0)
                ChooseOneTag(tagList[0].info.f_ShopID);
            else
                Close();
            //神秘商店红点消失
            CSingleton<ClientMysticShop>.Singleton.HideRedPoint();
        }

        /// <summary>
        /// Destroying the old tabs first keeps a refresh from stacking new tabs on top of them.
        /// </summary>
        private void CleanTagList()
        {
            for (int i = 0; i < tagList.Count; i++)
                GameObject.Destroy(tagList[i].gameObject);
            
            tagList.Clear();
        }

        public void ChooseOneTag(uint shopID)
        {
            // Reselecting the current tab does nothing. selectedShopID is cleared whenever the shop
            // list arrives, so the first tab is redrawn when the window opens or refreshes.
            if (shopID == selectedShopID)
                return;

            Item_t_shop_mystic config = Config_t_shop_mystic.Singleton.GetConfig(shopID);
            // An ID with no config leaves the selection and the display unchanged.
            if (config == null)
                return;

            selectedShopID = shopID;
            for (int i = 0; i < tagList.Count; i++)
            {
                tagList[i].UpdateState(selectedShopID);
            }
            
            if (!contentObj.activeSelf)
            {
                contentObj.SetActive(true);
            }

            lbl_ShopName.text = config.f_ShopName;
            endTime = (int)config.f_Times;
            // Example: an f_Times of 5000 and a server time of 4400 give a leftTime of 600 and an
            // enabled buy button. At a server time of 5000 or later, leftTime is 0 or less and the
            // can't-buy button shows at once.
            int leftTime = endTime - CSingleton<ClientPlayer>.Singleton.SavedServerTime;
            lbl_LeftTime.Show(strTimeFormat, leftTime, true, true);
            // When the countdown finishes, the window swaps to the can't-buy button even if it
            // stays open.
            lbl_LeftTime.onFinished = ShowCantBuy;
            IsCanBuy(leftTime > 0);
            
            lbl_OriginalPrice.text = config.f_OldPrice.ToString();
            lbl_CurrentPrice.text = config.f_NewPrice.ToString();

            rewardList.Clear();
            List<GameHelper.RewardItem> list = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy ?
                config.m_MaleItems : config.m_FemaleItems;
            // Every pooled control is hidden first and the loop below reshows one per item, so
            // leftovers from a longer previous list stay hidden.
            for (int i = 0; i < shopItemPools.Count; i++)
            {
                shopItemPools[i].Hide();
            }
            // isHave is reset for each tab, so only the selected entry's items decide whether the
            // repeat-buy tip appears.
            isHave = false;
            for (int i = 0; i < list.Count; i++)
            {
                //判定是否重复购买:装备或者魂石是否重复
                Item_t_item config3 = Config_t_item.Singleton.GetConfig(list[i].ItemID);
                //装备或者魂石逻辑
                if (config3.f_Type1 == 0 || config3.f_Type1 == 2)
                {
                    itemCount = CSingleton<ClientItem>.Singleton.GetItemAllCount(list[i].ItemID);
                    if (itemCount > 0)
                    {
                        isHave = true;
                    }
                }
                // Controls are reused by index and are created under the grid only when the pool
                // runs short.
                GoodsItemCtrl g = null;
                if (i < shopItemPools.Count)
                {
                    g = shopItemPools[i];
                }
                else
                {
                    g = GoodsItemCtrl.Create(itemCenterGrid.cachedGameObject);
                    shopItemPools.Add(g);
                }
                g.AddScrollView(itemView);
                g.Show(list[i], false, false, true);
                // rewardList mirrors the shown items with count, ID and hold time, and is what the
                // reward window receives after a successful purchase.
                RewardItemElem item = new RewardItemElem();
                item.m_nCount = (uint)list[i].ItemCount;
                item.m_nItemID = list[i].ItemID;
                item.m_nMatune = (int)list[i].HoldTime;
                rewardList.Add(item);
            }
            // The scroll view springs back to the origin, so each newly selected tab starts from
            // the same scroll position.
            SpringPanel.Begin(itemView.gameObject, Vector3.zero, 100);
            itemCenterGrid.Reposition();
        }

        private void ShowCantBuy()
        {
            IsCanBuy(false);
        }

        private void IsCanBuy(bool isCan)
        {
            if (isCan)
            {
                btn_Buy.SetActive(true);
                btn_CantBuy.SetActive(false);
            }
            else
            {
                btn_Buy.SetActive(false);
                btn_CantBuy.SetActive(true);
            }
        }

        private void BuyMystic(GameObject go)
        {
            if (isHave)
            {
                // The tip calls SendBuyMysticShop only on confirmation, and that method reads
                // selectedShopID at that moment.
                UI_RepeatBuy_Tip.Create(new BuyTipsData(TipType.MysticShop, selectedShopID, SendBuyMysticShop));
            }
            else
            {
                CSingleton<ClientMysticShop>.Singleton.SendBuyMystic((byte)selectedShopID);
            }
        }

        public void SendBuyMysticShop()
        {
            CSingleton<ClientMysticShop>.Singleton.SendBuyMystic((byte)selectedShopID);
        }
        private void BuyMysticFinish(uint code, byte id)
        {
            if (code == 0)
            {
                // The reward window is fed the list built for the current tab, not the reply's
                // contents; the id argument is not read.
                UIManager.ShowUISync(UIFlag.ui_item_reward, rewardList);
            }
            else
            {
                UIMessageMgr.ShowMessageTipsById(code.ToString());
            }
        }

        private void Refresh()
        {
            // Re-requesting the list makes the reply handler rebuild the tabs and select the first
            // one again.
            CSingleton<ClientMysticShop>.Singleton.SendGetActivityMystic();
        }
    }
}
