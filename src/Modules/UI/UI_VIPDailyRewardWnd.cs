/*
 * Displays the daily VIP reward list for the player's current VIP level and sends the player on to
 * the VIP window. Each time the window is shown, Reset reads the level and sex from ClientPlayer,
 * picks the matching reward string from the VIP config and turns it into item data. It hands that
 * data to UpdateRewards, which reuses pooled GoodsItemCtrl cells under the grid. The receive
 * button and closing the window both open the VIP privilege page.
 */
using UnityEngine;
using Modules.UI;
using System.Collections.Generic;
using ClientData;
using JallaRa;
using JallaRa.Network.Utility;


namespace Modules.UI
{
    public class UI_VIPDailyRewardWnd : UI_VagueBackgroundWnd
    {
        protected override UIFlag UIFlag { get { return UIFlag.ui_vip_daily_reward; } }

        [SerializeField]
        UILabel m_labelVIPLevel;
        [SerializeField]
        UIGrid m_grid;
        [SerializeField]
        GameObject m_buttonReceive;

        [SerializeField]
        UIScrollView m_scrollView;

        [SerializeField]
        UITextureEx m_Bg;

        /// <summary>
        /// Pool of reward cells created under m_grid. It only grows: cells past the current reward
        /// count are hidden, not destroyed.
        /// </summary>
        List<GoodsItemCtrl> m_rewards = new List<GoodsItemCtrl>();

        public override void InitWndOnStart()
        {
            base.InitWndOnStart();
            //  奖励领取按钮点击
            UIEventListener.Get(m_buttonReceive).onClick = OnClickReceive;
        }

        void OnClickReceive(GameObject go)
        {
            UI_VIPWnd.Create(UI_VIPWnd.Widget.VipPrivilege);
            Close();
        }

        void OnRewardReturn(GameMsg_S2C_GetVIPDailyRewardResult r)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (r.m_nMsgCode == 0)
            {
                CSingleton<ClientVIP>.Singleton.VIPInfo.m_nRewardTime = r.m_nLastRewardTime;
                var itemVip = Config_t_vip.Singleton.GetConfig(CSingleton<ClientPlayer>.Singleton.RoleInfo.VipLevel);
                var rewardItems = GameHelper.ParseRewardItems(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy ? itemVip.f_DailyRewardM : itemVip.f_DailyRewardF);
                UIManager.ShowUISync(UIFlag.ui_item_reward, UIFlag.ui_vip, rewardItems);
                UIManager.HideUIWnd(this.UIFlag);
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("未知原因，领取失败。"));
            }
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            m_Bg.SetMainTexture("CommonTex/", "panel_bg_new", true);
            Reset();
        }

        void Reset()
        {
            UIMessageMgr.ShowMsgWait(true);
            ushort vipLevel = CSingleton<ClientPlayer>.Singleton.RoleInfo.VipLevel;
            m_labelVIPLevel.text = string.Format(Localization.Get("VIP{0} 每日奖励"), vipLevel);
            var itemVip = Config_t_vip.Singleton.GetConfig(vipLevel);
            // Boys get f_DailyRewardM and everyone else gets f_DailyRewardF. Each parsed entry
            // becomes one ClientItemData built from its item ID and count.
            var rewardItems = GameHelper.ParseRewardItems(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy ? itemVip.f_DailyRewardM : itemVip.f_DailyRewardF);
            ClientItemData[] g = new ClientItemData[rewardItems.Count];
            for (int i = 0; i < rewardItems.Count; i++)
            {
                g[i] = ClientItemData.CreateItem(rewardItems[i].m_nItemID, rewardItems[i].m_nCount);
            }
            UpdateRewards(g);
            UIMessageMgr.ShowMsgWait(false);
        }


        protected override void CloseWindow()
        {
            // Closing goes through the same path as the receive button, so the VIP window opens at
            // the privilege page before the base close runs.
            this.OnClickReceive(null);
            base.CloseWindow();
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // Passes this window's m_UIID to GameLogic so it is taken out of the first-login
            // window list when it hides.
            CSingleton<GameLogic>.Singleton.RemoveFirstLoginShowWnds(this.m_UIID);
        }

        void UpdateRewards(ClientItemData[] rewards)
        {
            // A null or empty array returns before any cell is touched, so cells from an earlier
            // call stay as they were.
            if(rewards == null || rewards.Length < 1)
            {
                return;
            }
            for (int i = 0; i < rewards.Length; i++)
            {
                ClientItemData itemData = rewards[i];
                // Example: with 3 pooled cells and 5 rewards, cells 0 to 2 are refilled, and two
                // new cells are added and registered with the scroll view. With 2 rewards instead,
                // cells 0 and 1 are refilled and cell 2 is hidden by the loop below.
                GoodsItemCtrl rewardItem = i < m_rewards.Count ? m_rewards[i] : null;
                if (rewardItem == null)
                {
                    rewardItem = NGUITools.AddChild(m_grid.gameObject, GoodsItemCtrl.prefab).GetComponent<GoodsItemCtrl>();
                    rewardItem.Show(itemData);
                    rewardItem.SetScale(GoodsItemCtrl.minScale);
                    rewardItem.AddScrollView(m_scrollView);
                    m_rewards.Add(rewardItem);
                }
                else
                {
                    rewardItem.Show(itemData);
                    rewardItem.SetScale(GoodsItemCtrl.minScale);
                }
            }
            for (int i = rewards.Length; i < m_rewards.Count; i++)
            {
                m_rewards[i].Hide();
            }
        }

        public void OnEnable()
        {
            // Lays the grid out again whenever the component is enabled.
            m_grid.Reposition();
        }
    }
}
