/*
 * Shows one master mail gift passed in as window data, with its text and a single item icon, and
 * asks the server to claim it on confirm. The window closes when any claim-reward response
 * arrives, or when the server marks this same gift invalid. Both handlers are attached to the
 * ClientMaster singleton in RegisterMessage and detached in RemoveMessage.
 */
using ClientData;
using JallaRa;
using JallaRa.Network.Utility;
using System.Collections.Generic;
using System.Linq;
using Modules.UI;
using UnityEngine;

namespace Modules.UI
{
    public class UI_MasterMailInfoWnd : UI_AutoSortDepthExBase
    {
        [SerializeField]
        private UIGrid grid;

        [SerializeField]
        private UILabel labelContent;
        //--------------logic-------
        private MasterMailGift masterMailGift;

        /// <summary>
        /// The gift travels as exData and is cast back in OnShowWndEx, so callers must pass a
        /// MasterMailGift.
        /// </summary>
        public static void CreateUI(MasterMailGift masterMailGift)
        {
            UIManager.ShowUISync(UIFlag.ui_master, UIFlag.ui_master_mail_info, exData: masterMailGift);
        }

        protected override UIFlag UIFlag => UIFlag.ui_master_mail_info;

        public override void RegisterMessage()
        {
            CSingleton<ClientMaster>.Singleton.GetMasterMailRewardRes += GetMasterMailInfoRes;
            CSingleton<ClientMaster>.Singleton.NotifyGiftInvalid += NotifyGiftInvalid;
        }

        public override void RemoveMessage()
        {
            CSingleton<ClientMaster>.Singleton.GetMasterMailRewardRes -= GetMasterMailInfoRes;
            CSingleton<ClientMaster>.Singleton.NotifyGiftInvalid -= NotifyGiftInvalid;
        }


        protected override void OnShowWndEx(UIWndData wndData)
        {
            masterMailGift = (MasterMailGift)wndData.ExData;
            labelContent.text = masterMailGift.m_strContent;
            // The gift's present ID must match a row in the present config; that row's item ID and
            // the gift's count build the displayed item.
            ClientItemData itemData = ClientItemData.CreateItem(Config_t_present.Singleton.Array.FirstOrDefault(s => s.f_PresentId == masterMailGift.m_nPresentID).f_ItemID, masterMailGift.m_nCount);
            GoodsItemCtrl goodsItemCtrl = GoodsItemCtrl.Create(grid.gameObject);
            goodsItemCtrl.Show(itemData, isShowCount: false, style: GoodsItemCtrl.goodItemStyle.Default);
            goodsItemCtrl.SetScale(0.8f);
        }

        protected override void OnClickConfirm(GameObject go)
        {
            var ids = new List<uint>();
            ids.Add(masterMailGift.m_nID);
            // Claims only this gift; the reply comes back through GetMasterMailInfoRes.
            CSingleton<ClientMaster>.Singleton.SendMasterGetMasterMailReward(ids);
        }

        /// <summary>
        /// Any claim response closes the window, whatever gift IDs it was for.
        /// </summary>
        private void GetMasterMailInfoRes(List<RewardItemElem> listReward)
        {
            Close();
        }

        private void NotifyGiftInvalid(uint id)
        {
            // Invalidations for other gift IDs leave the window open.
            if (id == masterMailGift.m_nID)
            {
                Close();
            }
        }
    }

}
