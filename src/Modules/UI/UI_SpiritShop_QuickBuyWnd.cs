/*
 * Shows a quick-exchange dialog for one spirit shop entry, where the player picks how many of a
 * reward item to get, paid for with a material item. Create opens the window with a SpiritBuyHelp,
 * OnShowWnd stores it in curInfo, and ShowInfo fills the labels and icons from its config. The
 * add, reduce and typed-input handlers keep curNum and the cost label in step, bounded by the
 * CurNum setter and by the total and weekly exchange limits. Confirming checks material stock and
 * sends the exchange request, and both purchase and item-update responses close the window.
 */
using System;
using System.Collections.Generic;
using Analysis;
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    /// <summary>
    /// 精灵快捷购买窗口
    /// </summary>
    public class UI_SpiritShop_QuickBuyWnd : UI_AutoSortDepthWnd
    {
        [SerializeField]private UITextureEx m_Tex_BG;
        [SerializeField] private UITextureEx m_TexIcon_BG;

        [SerializeField]private GameObject  m_Btn_Close;
        [SerializeField]private GameObject m_Btn_Sure;
        [SerializeField]private GameObject m_Btn_Cancel;
        [SerializeField]private UITexture  m_Tex_Icon;
        [SerializeField]private UILabel   m_Label_Name;
        [SerializeField]private UIInput m_Input;
        [SerializeField]private GameObject m_Btn_Add;
        [SerializeField]private GameObject m_Btn_Redice;
        [SerializeField]private UITextureEx  m_Icon_Cost;
        [SerializeField]private UILabel m_Label_Cost;
        [SerializeField]private UITexture m_CoinIcon_Item;
        [SerializeField]private UILabel m_LabelShow_Count;



        private MainImageAssetItem imageAsset;
        private MainImageAssetItem coinAsset;
        /// <summary>
        /// Backing value for the chosen quantity. It is 0 until ShowInfo sets it to 1, and writes
        /// through CurNum keep it within 1 to 99.
        /// </summary>
        private uint curNum = 0;
        /// <summary>
        /// Clamps every assignment into 1..99, so assigning 150 stores 99 and assigning 0 stores 1.
        /// </summary>
        private uint CurNum
        {
            get { return curNum;}
            set
            {
                if (value > 99)
                {
                    curNum = 99;
                    return;
                }
                if (value < 1)
                {
                    curNum = 1;
                    return;
                }
                curNum = value;
            }
        }
        private SpiritBuyHelp curInfo;
        private ClientData.CurrencyItem currency;
        private uint      currencyID; //货币的id
        /// <summary>
        /// Material amount charged per unit, copied from MaterialData.Count in ShowInfo. Every cost
        /// label shows CurNum times this value.
        /// </summary>
        private uint      price;           //物品的价格
        public static void Create(SpiritBuyHelp info)
        {
            // The info object travels as the window's ExData and is read back in OnShowWnd.
            UIManager.ShowUISync(UIFlag.ui_spirit, UIFlag.ui_spiritshop_quick_exchange,  UIFlag.none, false, info);
        }
        
        protected override UIFlag UIFlag
        {
            get { return UIFlag.ui_spiritshop_quick_exchange; }
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_Btn_Close).onClick = OnClickReturn;
            UIEventListener.Get(m_Btn_Add).onClick = OnClickAdd;
            UIEventListener.Get(m_Btn_Redice).onClick = OnClickRedice;
            UIEventListener.Get(m_Btn_Cancel).onClick = OnClickCancel;
            UIEventListener.Get(m_Btn_Sure).onClick = OnClickSure;
            EventDelegate.Add(m_Input.onSubmit,OnClickSubmit);
        }
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // With no window data the previous curInfo is kept. If there never was one, the window
            // shows without its contents being filled.
            if (wndData != null)
            {
                curInfo = (SpiritBuyHelp)wndData.ExData;
            }
            if (curInfo == null)
            {
                return;
            }
            ShowInfo();
        }


        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // Both handlers close the window, and RemoveMessage must drop the same key and handler
            // pairs so that a hidden window stops reacting to shop responses.
            Messenger<List<HomeItemInfo>>.AddListener(ClientCourtyard.str_OnBuyItemRes, OnUpdateItem);
            Messenger.AddListener("OnPurchaseShopItemRes", OnPurchaseShopItemRes);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<List<HomeItemInfo>>.RemoveListener(ClientCourtyard.str_OnBuyItemRes, OnUpdateItem);
            Messenger.RemoveListener("OnPurchaseShopItemRes", OnPurchaseShopItemRes);
        }
        private void ShowInfo()
        {
            // Each showing restarts at quantity 1, so a quantity from an earlier opening never
            // carries over.
            CurNum = 1;
            m_Tex_BG.SetMainTexture("CommonTex","panel_bg_new");
            m_TexIcon_BG.SetMainTexture("CommonTex/","bg_icon_pink");

            // For example, a price of 5 with quantity 3 makes the cost label read 15.
            price = curInfo.config.MaterialData.Count;

            string str = Config_t_item.Singleton.GetConfig(curInfo.config.MaterialData.ItemID).f_IconName;
            m_Icon_Cost.SetMainTexture("ItemIcon/",str);
            m_LabelShow_Count.text = curInfo.showCount.ToString();
            m_Input.value = CurNum.ToString ();
            m_Label_Cost.text =  (CurNum * price).ToString();
            Item_t_item refItemTable = Config_t_item.Singleton.GetConfig(curInfo.config.RewardItemData.ItemID);
            // A previous icon load is destroyed before a new one starts, so the window holds at
            // most one icon asset.
            if (imageAsset != null)
            {
                imageAsset.Destroy();
                imageAsset = null;
            }
            m_Label_Name.text = refItemTable.f_Name;
            imageAsset = new Common.MainImageAssetItem("ItemIcon/", refItemTable.f_IconName);
            // The texture is assigned only when the load completes. Until then the icon keeps its
            // current texture.
            imageAsset.Load(() =>
            {
                m_Tex_Icon.mainTexture = imageAsset.TexObject;
            });
        }

        /// <summary>
        /// 点击返回按钮
        /// </summary>
        /// <param name="go"></param>
        private void OnClickReturn(GameObject go)
        {
            Close();
        }

        /// <summary>
        /// 增加
        /// </summary>
        /// <param name="go"></param>
        private void OnClickAdd(GameObject go)
        {
            // A limit of 0 means unlimited. Otherwise adding is refused once the limit minus the
            // used count minus the current quantity reaches zero. For example, a limit of 10 with
            // 7 used and a quantity of 3 gives 0, so the button does nothing. The weekly check
            // below works the same way.
            if (curInfo.config.f_LimitedTimes != 0 && curInfo.config.f_LimitedTimes - curInfo.config.m_totalExchangeCount - curNum <= 0)
            {
                return;
            }
            if (curInfo.config.f_WeekLimitedTimes != 0 && curInfo.config.f_WeekLimitedTimes - curInfo.config.m_weekExchangeCount - curNum <= 0)
            {
                return;
            }
            // The pre-increment goes through the setter, so at 99 the value stays 99.
            m_Input.value = (++CurNum).ToString();

            m_Label_Cost.text = (CurNum * price).ToString();
        }

        /// <summary>
        /// 点击减少
        /// </summary>
        /// <param name="go"></param>
        private void OnClickRedice(GameObject go)
        {
            // This button never lowers the quantity below 1.
            if (CurNum <= 1)
            {
                return;
            }
             m_Input.value = (--CurNum).ToString();

            m_Label_Cost.text = (CurNum * price).ToString();
        }

        /// <summary>
        /// 点击取消
        /// </summary>
        /// <param name="go"></param>
        private void OnClickCancel(GameObject go)
        {
            Close();
        }
        /// <summary>
        /// 点击确认
        /// </summary>
        /// <param name="go"></param>
        private void OnClickSure(GameObject go)
        {
            // The total held material must cover price times quantity; for example, 5 each for 3
            // units needs 15. Otherwise a message box is shown and nothing is sent.
            if (CSingleton<ClientItem>.Singleton.GetItemAllCount(curInfo.config.MaterialData.ItemID) < price * CurNum)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("道具不足"), null);
                return;
            }

            // The window closes straight after sending, without waiting for the reply.
            CSingleton<ClientSpirit>.Singleton.SendSpriteShopExchangeItem(curInfo.config.f_ExchangeID, curNum);

            Close();
        }
        /// <summary>
        /// 值发生改变
        /// </summary>
        void OnClickSubmit()
        {
            
            // Spaces are stripped first, so "1 2" is read as 12.
            string value = m_Input.value.Replace(" ", "");
            if (string.IsNullOrEmpty(value))
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("请输入正确的数量"));
                return;
            }
            uint num = 0;
            // Text that does not parse as an unsigned number is ignored. The input keeps what was
            // typed and the quantity stays unchanged.
            if (UInt32.TryParse(value, out num))
            {
                uint oldNum = curNum;
                // The setter clamps first, so a typed 0 becomes 1 and a typed 150 becomes 99
                // before the limit checks compare it with the remaining count.
                CurNum = num;
                // When the remaining count is too small the tip is shown and the previous quantity
                // is restored and shown again in the input.
                if (curInfo.config.f_LimitedTimes != 0 && curInfo.config.f_LimitedTimes - curInfo.config.m_totalExchangeCount < curNum)
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("您的剩余购买次数不足"));
                    CurNum = oldNum;
                    m_Input.value = CurNum.ToString();
                    return;
                }
                if (curInfo.config.f_WeekLimitedTimes != 0 && curInfo.config.f_WeekLimitedTimes - curInfo.config.m_weekExchangeCount < curNum)
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("您的剩余购买次数不足"));
                    CurNum = oldNum;
                    m_Input.value = CurNum.ToString();
                    return;
                }
                // Writes the clamped value back so the input shows the quantity that will actually
                // be exchanged.
                m_Input.value = CurNum.ToString();
                m_Label_Cost.text = (CurNum * price).ToString();
            }
        }

        private void OnUpdateItem(List<HomeItemInfo> info)
        {
            //购买道具埋点
            List<BuyGoodsDataForStat> shopAnalysisInfo = GameHelper.buyGoodsDataForStats;
            // Each queued stat entry fires one spend event, and the queue is then cleared so later
            // purchases do not report it again.
            for (int i = 0; i < shopAnalysisInfo.Count; i++)
            {
                AnalysisManager.FireBaseVirtual(AnalysisEventType.SPEND_VIRTUAL_SURRENCY, (int)shopAnalysisInfo[i].costCount, "3", shopAnalysisInfo[i].buyItemIDs.ToString());
            }
            GameHelper.buyGoodsDataForStats.Clear();
            // Other listeners are told to refresh item displays before the reward window appears.
            Messenger.Broadcast("OnItemUpdate");
            //显示道具
            List<RewardItemElem> rewards = new List<RewardItemElem>();
            // Each received home item becomes a reward element carrying its item ID and count for
            // the reward window.
            for (int i = 0; i < info.Count; i++)
            {
                RewardItemElem tmpAward = new RewardItemElem();
                tmpAward.m_nItemID = info[i].m_nHomeItem;
                tmpAward.m_nCount = info[i].m_nItemNumber;
                tmpAward.m_nMatune = -1;
                rewards.Add(tmpAward);
            }
            UI_ItemRewardWnd.Create(rewards, UIFlag.none);
            Close();
        }

        /// <summary>
        /// 商品购买成功回应
        /// </summary>
        private void OnPurchaseShopItemRes()
        {
            // A purchase response closes the window just as an item update does, whichever of the
            // two arrives.
            Close();
        }



        


        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // Releases the loaded icon assets and clears their textures, so the next showing
            // starts from empty textures.
            if (imageAsset != null)
            {
                imageAsset.Destroy();
                imageAsset = null;
                m_Tex_Icon.mainTexture = null;
            }
            if (coinAsset != null)
            {
                coinAsset.Destroy();
                coinAsset = null;
                m_CoinIcon_Item.mainTexture = null;
            }
        }

    }
}
