/*
 * Builds a popup that previews the first-time rewards from one row of the t_account config,
 * picking the male or female reward string by the player's sex. At start it parses that string
 * into item data, creates one scaled goods cell per item under the grid, links each cell to the
 * scroll view, then lays out the grid and resets the scroll position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using UnityEngine;
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    /// <summary>
    /// 奖励预览窗口
    /// </summary>
    public class UI_AccountBinding_RewardPerviewWnd : UI_PopupWnd
    {
        uint index = 2u; //根据账号类型确认奖励编号

        [SerializeField]
        private UIGrid m_Grid_Root = null; //格子

        [SerializeField]
        private UIScrollView m_Scrollview = null; //滑动

        [SerializeField]
        private UITextureEx m_Bg = null; //背景

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_accountbinding_rewardperviewwnd;
        }

        public static void Create()
        {
            UIManager.ShowUISync(UIFlag.ui_personal_info_new, UIFlag.ui_accountbinding_rewardperviewwnd);
        }

        public override void InitWndOnStart()
        {
            base.InitWndOnStart();
            m_Bg.SetMainTexture("CommonTex/", "panel_bg_new", true, false, false);
            m_Grid_Root.repositionNow = true;
            List<ClientData.ClientItemData> rewards = new List<ClientData.ClientItemData>();


            var sex = CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleSex;
            // Only the row whose f_ID equals index is used; if none matches, the reward string
            // stays empty.
            var table = Config_t_account.Singleton.Array.FirstOrDefault(x => x.f_ID == index);

            string tableRewards = "";
            if (table != null)
            {
                tableRewards = sex == ClientData.Sex_Type.E_SEX_TYPE_MALE ? table.f_FirstRewardMale : table.f_FirstRewardFemale;
            }
            else
            {
                Debug.Log("Config_t_account info error");
            }

            // Entries are split on '|' and fields on ','; e.g. "101,1,5|102,1,3" yields two items,
            // each built from its first three fields parsed as uint, uint and int.
            var erwards = tableRewards.Split('|');
            foreach (var strReward in erwards)
            {
                string[] arr = strReward.Split(',');
                var reward = ClientData.ClientItemData.CreateItem(uint.Parse(arr[0]), uint.Parse(arr[1]), int.Parse(arr[2]));
                rewards.Add(reward);
            }
            foreach (var item in rewards)
            {
                GoodsItemCtrl itemCtrl = GoodsItemCtrl.Create(m_Grid_Root.gameObject);
                itemCtrl.Show(item, false, false, true);
                itemCtrl.SetScale(0.8f);
                itemCtrl.AddScrollView(m_Scrollview);
            }
            // Layout runs only after every cell exists, then the scroll view snaps back to its
            // start so the first items are in view.
            m_Grid_Root.Reposition();
            m_Scrollview.ResetPosition();
        }
    }
}
