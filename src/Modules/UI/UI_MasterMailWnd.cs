/*
 * Lists master mail gifts in a recycled wrap-content list. On show it requests mail info. When
 * that info arrives, any gifts with present ID 0 are claimed at once; otherwise the list is
 * rebuilt from ClientMaster.DicMailGift. Claim responses and gift invalidations rebuild the list,
 * and a non-empty reward opens the reward window. The claim-all button requests every gift with a
 * non-zero present ID. Cells are made once from the prefab and refilled by index through
 * OnInitializeItem.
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
    public class UI_MasterMailWnd : UI_AutoSortDepthExBase
    {
        [SerializeField]
        private GameObject btnAll;
        [SerializeField]
        private GameObject cellPrefab;
        [SerializeField]
        private UIWrapContentHelper contentHelper;

        /// <summary>
        /// Snapshot of the gift dictionary's values, indexed by the data index the wrap helper
        /// passes in.
        /// </summary>
        private List<MasterMailGift> listMailGift = new List<MasterMailGift>();
        /// <summary>
        /// Pooled cells, indexed by wrapIndex in the order PrepareCell returned them.
        /// </summary>
        private List<UI_Cell_Master_Mail> listCellMail = new List<UI_Cell_Master_Mail>();

        private bool canSend;

        public static void CreateUI()
        {
            UIManager.ShowUISync(UIFlag.ui_master, UIFlag.ui_master_mail);
        }

        protected override UIFlag UIFlag => UIFlag.ui_master_mail;

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            CSingleton<ClientMaster>.Singleton.GetMasterMailInfoRes += GetMasterMailInfoRes;
            // Two methods share this name. The reward event binds the overload that takes a reward
            // list, which refreshes the view and shows rewards.
            CSingleton<ClientMaster>.Singleton.GetMasterMailRewardRes += GetMasterMailInfoRes;
            CSingleton<ClientMaster>.Singleton.NotifyGiftInvalid += NotifyGiftInvalid;
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            CSingleton<ClientMaster>.Singleton.GetMasterMailInfoRes -= GetMasterMailInfoRes;
            CSingleton<ClientMaster>.Singleton.GetMasterMailRewardRes -= GetMasterMailInfoRes;
            CSingleton<ClientMaster>.Singleton.NotifyGiftInvalid -= NotifyGiftInvalid;
        }

        protected override void InitWndOnAwakeEx()
        {
            UIEventListener.Get(btnAll).onClick = OnClickAll;
            contentHelper.onInitItem = OnInitializeItem;
        }

        protected override void OnShowWndEx(UIWndData wndData)
        {
            CSingleton<ClientMaster>.Singleton.SendMasterGetMasterMailInfo();
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }

        /// <summary>
        /// minIndex serves as the data index and wrapIndex as the cell slot. With 5 gifts, a slot
        /// asked for index 5 or above is hidden.
        /// </summary>
        private void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            if (listMailGift.Count > minIndex)
            {
                listCellMail[wrapIndex].Show(listMailGift[minIndex], this);
            }
            else
            {
                listCellMail[wrapIndex].Hide();
            }
        }

        public void RefreshWarpContent(bool refresh)
        {
            // Cells are made from the prefab only on the first refresh and are then kept in
            // listCellMail.
            if (!contentHelper.WasInitPrefab)
            {
                var list = contentHelper.PrepareCell(cellPrefab);
                for (int i = 0, max = list.Count; i < max; i++)
                {
                    UI_Cell_Master_Mail cell = list[i].GetComponent<UI_Cell_Master_Mail>();
                    listCellMail.Add(cell);
                }
            }

            // A new list is taken each time, so the indices stay fixed until the next refresh even
            // if the dictionary changes.
            listMailGift = new List<MasterMailGift>(CSingleton<ClientMaster>.Singleton.DicMailGift.Values);
            contentHelper.SetItemRange(listMailGift.Count);

            // true resets the scroll and cell positions; false only redraws the cells where they
            // are.
            if (refresh)
            {
                contentHelper.ResetPanelAndClildPos();
            }
            else
            {
                contentHelper.UpdateAllItem();
            }
        }

        private void OnClickAll(GameObject go)
        {
            // Only gifts with a non-zero present ID are claimed here, because present ID 0 gifts
            // are claimed automatically when info arrives. If there are none, OnSendRewardMsg
            // sends nothing.
            var allNotices = CSingleton<ClientMaster>.Singleton.DicMailGift.Where(s => s.Value.m_nPresentID != 0).ToList();

            var ids = new List<uint>();
            foreach (var item in allNotices)
            {
                ids.Add(item.Key);
            }
            OnSendRewardMsg(ids);
        }
        private void GetMasterMailInfoRes()
        {
            // If any such gifts exist, the list isn't drawn yet; it is refreshed when the claim
            // response arrives.
            var autoReward = CSingleton<ClientMaster>.Singleton.DicMailGift.Where(s => s.Value.m_nPresentID == 0).ToList();
            if (autoReward.Count > 0)
            {
                var ids = new List<uint>();
                foreach (var item in autoReward)
                {
                    ids.Add(item.Key);
                }
                OnSendRewardMsg(ids);
            }
            else
            {
                RefreshWarpContent(true);
            }
        }

        public void OnSendRewardMsg(List<uint> ids)
        {
            // An empty ID list sends no request.
            if (ids.Count > 0)
            {
                CSingleton<ClientMaster>.Singleton.SendMasterGetMasterMailReward(ids);
            }
        }

		/// <summary>
		/// An empty reward list refreshes the view without opening the reward window.
		/// </summary>
		private void GetMasterMailInfoRes(List<RewardItemElem> listReward)
        {
            RefreshWarpContent(true);
            if (listReward.Count > 0)
            {
                UI_ItemRewardWnd.Create(listReward);
            }
        }

        /// <summary>
        /// Every invalidation redraws the whole list, whatever the ID.
        /// </summary>
        private void NotifyGiftInvalid(uint id)
        {
            RefreshWarpContent(true);
        }
    }
}
