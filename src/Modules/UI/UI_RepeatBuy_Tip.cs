/*
 * Popup that lists reward items the player already holds before a repeat purchase from the mystic
 * shop or the limited-time sale. Create opens it with a BuyTipsData, and OnShowWnd unpacks the
 * stored callback and fills the grid through ShowMysticShop or ShowLimitBuy, chosen by tip type.
 * Both look up the rewards for the player's sex and keep only items whose f_Type1 is 0 or 2 and of
 * which the player owns at least one. They draw those items on pooled GoodsItemCtrl instances.
 * Confirming hides the window and then runs the callback, and OnHideWnd hides every pooled
 * control.
 */
using System; using GameHelper = JallaRa.GameHelper;
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public sealed class UI_RepeatBuy_Tip : UI_PopupWnd
    {
        [SerializeField]
        private UICenterGrid itemCenterGrid;

        /// <summary>
        /// 重复购买提示的id
        /// </summary>
        private uint m_BuyID;

        /// <summary>
        /// Action supplied in the tip data; the mystic shop passes its send-buy method here, so
        /// that method runs only after OK.
        /// </summary>
        private Action m_back;
        
        /// <summary>
        /// 再次购买提示
        /// </summary>
        /// <param name="_data">提示数据</param>
        public static void Create(ClientData.BuyTipsData _data)
        {
            UIManager.ShowUISync(UIFlag.common, UIFlag.ui_repeat_buy_tip, UIFlag.none, false, _data);
        }
        
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // Without extra data nothing is drawn, and m_back keeps any earlier value.
            if (wndData != null && wndData.ExData != null)
            {
                ClientData.BuyTipsData data = wndData.ExData as ClientData.BuyTipsData;
                m_back = data.m_action;
                // Tip types other than MysticShop and LimitBuy leave the grid as it was.
                switch (data.m_TipType)
                {
                    case ClientData.TipType.MysticShop:
                        ShowMysticShop(data.m_BuyID);
                        break;
                    case ClientData.TipType.LimitBuy:
                        ShowLimitBuy(data.m_BuyID);
                        break;
                }
            }
        }
        
        /// <summary>
        /// 限时商店打开提示
        /// </summary>
        public void ShowLimitBuy(uint buyId)
        {
            m_BuyID = buyId;
            Item_t_activity_Limitedtimepurchase config = Array.Find(Config_t_activity_Limitedtimepurchase.Singleton.Array,
                        c => c.f_Id == m_BuyID);
            // A RoleSex of 0 picks the male reward string and any other value picks the female
            // one; ParseRewards turns the string into item ID and count entries.
            List<GameHelper.RewardItem> list = GameHelper.ParseRewards((byte) CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleSex == (byte) 0 ? config.f_RewardMale : config.f_RewardFemale);
            List<ClientData.ClientItemData> items = new List<ClientData.ClientItemData>();
            for (int i = 0; i < list.Count; i++)
            {
                ClientData.ClientItemData item = ClientData.ClientItemData.CreateItem(list[i].ItemID, (uint) list[i].ItemCount);
                Item_t_item config3 = Config_t_item.Singleton.GetConfig(list[i].ItemID);
                bool flag2 = CSingleton<ClientData.ClientItem>.Singleton.GetItemAllCount(list[i].ItemID) != 0;
                // Example: rewards A (type 0, owned 2), B (type 1, owned 5) and C (type 2, owned
                // 0) leave only A in the list.
                if (config3 != null && (config3.f_Type1 == 0 || config3.f_Type1 == 2) && flag2)
                {
                    items.Add(item);
                }
            }
            for (int i = 0; i < items.Count; i++)
            {
                // Controls are reused by index and are created under the grid only when the pool
                // is shorter than the list.
                GoodsItemCtrl ctrl = (listItemGo.Count > i) ? listItemGo[i] : null;
                if (null == ctrl)
                {
                    ctrl = GoodsItemCtrl.Create(itemCenterGrid.cachedGameObject);
                    listItemGo.Add(ctrl);
                }
                ctrl.Show(items[i]);
            }
            itemCenterGrid.Reposition();
        }
        
        /// <summary>
        /// 神秘商店打开提示
        /// </summary>
        public void ShowMysticShop(uint buyId)
        {
            m_BuyID = buyId;
            Item_t_shop_mystic info = Config_t_shop_mystic.Singleton.GetConfig(buyId);
            // Unlike the limited-time path, the reward lists here come already parsed on the shop
            // config.
            List<GameHelper.RewardItem> list = (byte)CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleSex == 0 ? info.m_MaleItems : info.m_FemaleItems;
            List<ClientData.ClientItemData> items = new List<ClientData.ClientItemData>();
            for (int i = 0; i < list.Count; i++)
            {
                ClientData.ClientItemData item = ClientData.ClientItemData.CreateItem(list[i].ItemID, (uint)list[i].ItemCount);
                Item_t_item config = Config_t_item.Singleton.GetConfig(list[i].ItemID);
                bool flag2 = CSingleton<ClientData.ClientItem>.Singleton.GetItemAllCount(list[i].ItemID) != 0;
                if (config != null && (config.f_Type1 == 0 || config.f_Type1 == 2) && flag2)
                {
                    items.Add(item);
                }
            }
            for (int i = 0; i < items.Count; i++)
            {
                GoodsItemCtrl ctrl = (listItemGo.Count > i) ? listItemGo[i] : null;
                if (null == ctrl)
                {
                    ctrl = GoodsItemCtrl.Create(itemCenterGrid.cachedGameObject);
                    listItemGo.Add(ctrl);
                }
                ctrl.Show(items[i]);
            }
            itemCenterGrid.Reposition();
        }
        
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_repeat_buy_tip;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
        }

        protected override void OnClickBtnOk(GameObject go)
        {
            // The window is hidden before the callback runs, so any purchase request it sends
            // starts with the tip already closed.
            UIManager.HideUIWnd(UIID);
            if (null != m_back)
            {
                m_back();
            }
        }
        
        protected override void OnClickCannel(GameObject go)
        {
            CloseWnd();
        }

        protected override void OnClickBtnTopClose(GameObject go)
        {
            Close();
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // Pooled controls stay in listItemGo so they can be reused the next time the tip
            // opens.
            for (int i = 0, max = listItemGo.Count; i < max; i++)
            {
                listItemGo[i].Hide();
            }
        }

        private List<GoodsItemCtrl> listItemGo = new List<GoodsItemCtrl>();
    }
}
