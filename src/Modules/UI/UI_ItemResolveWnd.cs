/*
 * Confirms the decomposition of a single item. ResetUI loads the item data, reads the cost from
 * the first decompose-material entry and lists the products. The Count property keeps the chosen
 * quantity between 1 and MaxCount and rescales the product and cost labels. Confirming runs
 * CanResolve, then either opens the bag's resolve-password page or sends the request at once.
 * Baby-bag items go through ClientBaby with a callback; other items go through ClientItem, and
 * their result arrives as the "Str_OnResolveItemResHandle" message. On success, the products times
 * Count appear in the reward window and this window closes.
 */
using System.Collections.Generic;
using ClientData;
using Common.Messenger;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_ItemResolveWnd : UI_VagueBackgroundWnd
    {
        [SerializeField] private UITextureEx texBg;
        [SerializeField] private GameObject m_itemNode;
        [SerializeField] private UILabel m_labelName;
        [SerializeField] private UILabel m_labelType;
        [SerializeField] private UISprite m_spriteCurrencyIcon;
        [SerializeField] private UILabel m_labelCost;
        [SerializeField] private GameObject m_objCostNone;
        [SerializeField] private UILabel m_labelDescrition;
        [SerializeField] private GameObject m_btnConfirm;
        [SerializeField] private GameObject m_btnCancel;
        [SerializeField] private UIGrid m_decompressItemsGrid;
        [SerializeField] private UIInput m_inputCount;
        [SerializeField] private GameObject m_btnAddCount;
        [SerializeField] private GameObject m_btnReduceCount;
        [SerializeField] private UIScrollView m_scrollView;

        private ClientItemData m_itemData;
        private uint m_count = 1;

        private List<GameHelper.RewardItem> rewardItems = new List<GameHelper.RewardItem>();
        private List<GoodsItemCtrl> m_goodsItem;
        private GoodsItemCtrl resolveItem;

        /// <summary>
        /// Upper bound for the quantity: the owned count, capped at 99. The cap also keeps Count
        /// within the byte sent by ResolverItemHandler. Example: owning 150 gives 99, and owning 3
        /// gives 3.
        /// </summary>
        private int MaxCount => m_itemData.Count <= 99 ? (int) m_itemData.Count : 99;

        protected virtual uint Count
        {
            set
            {
                // Clamps into 1..MaxCount, so typing 0 or 500 while owning 3 gives 1 or 3. It then
                // rescales the labels. m_goodsItem[i] must match rewardItems[i], which
                // CreateResolvedItems ensures by adding one control per reward in order. Set this
                // only while the window is shown.
                m_count = (uint) Mathf.Clamp(value, 1, MaxCount);
                m_inputCount.value = m_count.ToString();
                for (int i = 0, max = rewardItems.Count; i < max; i++)
                {
                    m_goodsItem[i].CountLabel.text = (m_count * rewardItems[i].ItemCount).ToString();
                }

                // The cost scales with quantity: a per-unit cost of 10 and Count 3 shows "x 30".
                m_labelCost.text = string.Format("x {0}", (m_NeedCount * m_count).ToString());
            }
            get { return m_count; }
        }


        private int m_NeedCount;
        private Config_t_consume.eConsumeItemType m_NeedConsumeType;


        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_btnConfirm).onClick = OnClickConfirm;
            UIEventListener.Get(m_btnCancel).onClick = OnClickClose;
            UIContinuousClick.Get(m_btnAddCount).onClick = OnClickAddCount;
            UIContinuousClick.Get(m_btnReduceCount).onClick = OnClickReduceCount;
            // Typed values are applied only on submit, not on every keystroke.
            m_inputCount.onSubmit.Add(new EventDelegate(OnInputValueSubmit));
        }

        public override void RegisterMessage()
        {
            //注册message
            Messenger<bool>.AddListener("Str_OnResolveItemResHandle", OnDecomposedMsgReturn);
            // Routes "Str_OnResolveItemByPwd" to the handler that the no-password path calls
            // directly, so both paths send the same request.
            Messenger.AddListener("Str_OnResolveItemByPwd", ResolverItemHandler);
        }

        public override void RemoveMessage()
        {
            //注销message
            Messenger<bool>.RemoveListener("Str_OnResolveItemResHandle", OnDecomposedMsgReturn);
            Messenger.RemoveListener("Str_OnResolveItemByPwd", ResolverItemHandler);
        }

        private void OnClickAddCount()
        {
            // At MaxCount, the setter clamps the increment straight back.
            Count++;
        }

        private void OnClickReduceCount()
        {
            // Skips the set at 1, which the setter would clamp back to 1 anyway.
            if (Count > 1)
            {
                Count--;
            }
        }

        private void OnInputValueSubmit()
        {
            // A failed parse leaves 0, which the setter raises to 1.
            uint.TryParse(m_inputCount.value, out var localResult);
            Count = localResult;
        }

        protected override UIFlag UIFlag
        {
            get { return UIFlag.ui_item_resolve; }
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            ResetUI(wndData);
        }


        private void ResetUI(UIWndData wndData)
        {
            // ReadyShow stays false while the window is being filled. It is set to true at the
            // end, even when the item data is missing.
            ReadyShow = false;
            if (wndData.ExData != null)
            {
                var clientData = wndData.ExData as ClientItemData;
                if (clientData != null)
                {
                    // Re-reads the item from the ClientItem inventory by SingleID instead of using
                    // the passed object.
                    m_itemData = CSingleton<ClientItem>.Singleton.GetItemBySingleID(clientData.SingleID);
                }

                // Items from the baby bag use the passed data as is, replacing whatever the lookup
                // returned.
                if (PreUIID == UIFlag.ui_baby_bag)
                {
                    m_itemData = clientData;
                }
            }

            if (null != m_itemData)
            {
                texBg.SetMainTexture("CommonTex/", "panel_bg_new", true, false, false);
                m_labelName.text = string.Format(Localization.Get("Custom.1"),
                    m_itemData.ConfigData.f_Name);
                m_labelType.text = string.Format(Localization.Get("Custom.2"),
                    m_itemData.TypeName);
                m_labelDescrition.text = m_itemData.ConfigData.f_Description;
                // Only the first parsed material entry is used as the cost. With no entries, a
                // default-constructed entry is used instead.
                var itemDecomposs = GameHelper.ParseRewards(m_itemData.ConfigData.f_DecomposeMaterial);
                var itemDecompos = new GameHelper.RewardItem();
                if (itemDecomposs != null && itemDecomposs.Count > 0)
                {
                    itemDecompos = itemDecomposs[0];
                }

                m_NeedCount = itemDecompos.ItemCount;
                m_NeedConsumeType = Config_t_consume.Singleton.GetConsumeItemType(itemDecompos.ItemID);
                // The cost row is hidden and the "none" marker shown when the per-unit cost is
                // zero or less, or when the item is not forever.
                var isNone = m_NeedCount <= 0;
                if (!isNone)
                {
                    if (!m_itemData.IsForever) isNone = true;
                }

                m_objCostNone.SetActive(isNone);
                m_labelCost.transform.parent.gameObject.SetActive(!isNone);
                if (!isNone)
                {
                    m_labelCost.text = string.Format("x {0}", (m_NeedCount * Count).ToString());
                    var icon = string.Empty;
                    // Picks the sprite for the currency type. Any other type leaves the name
                    // empty.
                    switch (m_NeedConsumeType)
                    {
                        case Config_t_consume.eConsumeItemType.Gem:
                            icon = "new/gem";
                            break;
                        case Config_t_consume.eConsumeItemType.Pt:
                            icon = "new/pt";
                            break;
                        case Config_t_consume.eConsumeItemType.Gold:
                            icon = "new/gold";
                            break;
                    }

                    if (icon != null)
                    {
                        m_spriteCurrencyIcon.spriteName = icon;
                        m_spriteCurrencyIcon.MakePixelPerfect();
                    }
                }

                // Adds a preview control for the item itself under m_itemNode and attaches it to
                // the shared scroll view. OnHideWnd hides it.
                resolveItem = NGUITools.AddChild(m_itemNode, GoodsItemCtrl.prefab).GetComponent<GoodsItemCtrl>();
                resolveItem.Show(m_itemData);
                resolveItem.AddScrollView(m_scrollView);
                CreateResolvedItems();
                // Marks in the ClientItem singleton that the resolve window is open. OnHideWnd
                // clears the mark.
                CSingleton<ClientItem>.Singleton.m_OpenResolveItem = true;
            }
            else
            {
                Debug.LogError(string.Format("When at item resolve window, item data is null..."));
            }

            ReadyShow = true;
        }


        /// <summary>
        /// Fills rewardItems and adds one GoodsItemCtrl per entry to the grid. The two lists stay
        /// index-aligned for the Count setter and OnDecomposedMsgReturn.
        /// </summary>
        private void CreateResolvedItems()
        {
            if (null == m_goodsItem)
            {
                m_goodsItem = new List<GoodsItemCtrl>();
            }

            rewardItems.Clear();
            // Forever items yield the products listed in f_DecomposeProductID. Other items yield a
            // single gold entry whose count is taken from Count.
            if (m_itemData.IsForever)
            {
                rewardItems = GameHelper.ParseRewards(m_itemData.ConfigData.f_DecomposeProductID);
            }
            else
            {
                var itemReward = new GameHelper.RewardItem();
                itemReward.ItemID = Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.Gold);
                itemReward.ItemCount = (int) Count;
                rewardItems.Add(itemReward);
            }

            // With no products, no controls are created and the grid is not repositioned.
            if (rewardItems.Count == 0) return;

            for (int i = 0; i < rewardItems.Count; i++)
            {
                // Each product is shown with its per-unit count times Count and keeps its hold
                // time. For example, 2 per unit with Count 4 shows 8.
                var localClientItemData = ClientItemData.CreateItem(rewardItems[i].ItemID,
                    (uint) (rewardItems[i].ItemCount * Count), (int) rewardItems[i].HoldTime);
                var localGoodsItemCtrl =
                    NGUITools.AddChild(m_decompressItemsGrid.gameObject, GoodsItemCtrl.prefab).GetComponent<GoodsItemCtrl
                        >();
                localGoodsItemCtrl.Show(localClientItemData);
                localGoodsItemCtrl.AddScrollView(m_scrollView);
                if (null != localGoodsItemCtrl)
                {
                    m_goodsItem.Add(localGoodsItemCtrl);
                }
            }

            m_decompressItemsGrid.Reposition();
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            if (null != m_goodsItem)
            {
                for (int i = 0; i < m_goodsItem.Count; i++)
                {
                    var localGoodsItemCtrl = m_goodsItem[i];
                    if (null != localGoodsItemCtrl)
                    {
                        localGoodsItemCtrl.Hide();
                    }
                }

                // Dropping the list makes the next CreateResolvedItems start a fresh one.
                m_goodsItem = null;
            }

            if (resolveItem != null)
            {
                resolveItem.Hide();
                resolveItem = null;
            }

            CSingleton<ClientItem>.Singleton.m_OpenResolveItem = false;
        }

        private void OnClickConfirm(GameObject go)
        {
            if (null != m_itemData)
            {
                string errorcode;
                if (CanResolve(out errorcode))
                {
                    // With a resolve password set, the bag window opens on its resolve-password
                    // page in Resolve mode instead of sending the request here.
                    if (CSingleton<ClientItem>.Singleton.HasResolvePwd)
                    {
                        UIManager.ShowUISync(UIFlag.ui_bag, UIFlag.ui_bag_resolve, m_PreUIID, false,
                            ShowResolvePwdType.Resolve);
                    }
                    else
                    {
                        ResolverItemHandler();
                    }
                }
                else
                {
                    // The error code is a localization key.
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(errorcode));
                }
            }
            else
            {
                Debug.LogError("m_itemData == null");
            }
        }

        private void ResolverItemHandler()
        {
            // For an equipped item, "Str_OnClickSaveImage" is broadcast with a null object before
            // the request is sent.
            if (m_itemData.IsEquiped)
            {
                Messenger<GameObject>.Broadcast("Str_OnClickSaveImage", null);
            }

            var resolvePwd = CSingleton<ClientItem>.Singleton.ResolvePwd;
            Dictionary<long, byte> dict = new Dictionary<long, byte>();
            // Baby-bag items are decomposed through ClientBaby, which calls OnDecomposedMsgReturn
            // directly. Other items go through ClientItem, whose result comes back through the
            // registered message.
            if (PreUIID == UIFlag.ui_baby_bag)
            {
                // Count never exceeds 99 here, so the byte cast keeps its value.
                dict[m_itemData.SingleID] = (byte) Count;
                CSingleton<ClientBaby>.Singleton.BabyDecompose(dict, resolvePwd, OnDecomposedMsgReturn);
                return;
            }

            dict[m_itemData.SingleID] = (byte) Count;
            CSingleton<ClientItem>.Singleton.ResolveItem(dict, resolvePwd);
        }

        /// <summary>
        /// Checks, in order: item data is present, the item can be decomposed, the item is not the
        /// currently set horse card's item, and there is enough of the cost currency for
        /// m_NeedCount times Count. The first check that fails sets the localization key returned
        /// in errorCode.
        /// </summary>
        private bool CanResolve(out string errorCode)
        {
            if (null == m_itemData)
            {
                errorCode = "此物品数据不存在";
                return false;
            }

            if (m_itemData.NoResolve)
            {
                errorCode = "此物品不可分解";
                return false;
            }

            var config_T = Config_t_animation_card.Singleton.GetConfig(CSingleton<ClientPlayer>.Singleton
                .CurSetHorseCardID);
            if (null != config_T && m_itemData.ItemID == config_T.f_item)
            {
                errorCode = "此物品正在装备在个人信息页面，不可分解";
                return false;
            }

            uint nCurConsumeCount = 0;
            // An unlisted currency type leaves the balance at 0, so only a total cost of zero or
            // less passes.
            switch (m_NeedConsumeType)
            {
                case Config_t_consume.eConsumeItemType.Gem:
                    nCurConsumeCount = CSingleton<ClientPlayer>.Singleton.RoleInfo.GemCount;
                    break;
                case Config_t_consume.eConsumeItemType.Pt:
                    nCurConsumeCount = CSingleton<ClientPlayer>.Singleton.RoleInfo.PtCount;
                    break;
                case Config_t_consume.eConsumeItemType.Gold:
                    nCurConsumeCount = CSingleton<ClientPlayer>.Singleton.RoleInfo.GoldCount;
                    break;
            }

            // Example: per-unit cost 10, Count 3 and 25 held fails, because 25 < 30.
            if (nCurConsumeCount < m_NeedCount * Count)
            {
                errorCode = "货币不足！";
                return false;
            }

            errorCode = "";
            return true;
        }

        private void OnDecomposedMsgReturn(bool result)
        {
            // A false result leaves the window open and shows nothing.
            if (result)
            {
                List<RewardItemElem> ElemList = new List<RewardItemElem>();
                for (int i = 0; i < rewardItems.Count; i++)
                {
                    RewardItemElem elem = new RewardItemElem
                    {
                        m_nCount = (uint) (rewardItems[i].ItemCount * Count),
                        m_nItemID = rewardItems[i].ItemID,
                        m_nMatune = (int) rewardItems[i].HoldTime
                    };
                    ElemList.Add(elem);
                }

                // Opens the reward window with this window as its predecessor, then broadcasts
                // "OnResolveClose" and closes.
                UIManager.ShowUISync(UIFlag.ui_item_reward, UIID, ElemList);
                Messenger.Broadcast("OnResolveClose");
                CloseWindow();
            }
        }
    }
}
