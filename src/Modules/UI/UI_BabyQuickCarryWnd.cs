/*
 * Slides in a list of the player's babies for quick carrying. It slides back out when the player
 * closes it, when a carry result arrives, or when carrying in the room becomes unavailable.
 * OnShowWnd binds the wrap list to ClientBaby.Babies and plays the tween forward. isPlayAnim
 * blocks closing until OpenFinished runs 0.35 seconds later. A close plays the tween in reverse
 * and hides the window after the same delay.
 */
using System.Collections.Generic;

using Common.Messenger;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using ClientData;

/// 宝宝快捷携带面板
namespace Modules.UI
{
    public sealed class UI_BabyQuickCarryWnd : UIWndBase
    {
        [SerializeField]
        private GameObject btnClose;
        [SerializeField]
        private UIWrapContent wrapContent;
        [SerializeField]
        private TweenPosition tpRoot;
        [SerializeField]
        private UILabel lblNoBabyTips;

        /// <summary>
        /// The live list from ClientBaby; its count is cached in dataCount when the window is
        /// shown.
        /// </summary>
        private List<BabyInfo> listData;
        private int dataCount = 0;
        /// <summary>
        /// True while the open or close tween runs; OnClickClose does nothing while it is set.
        /// </summary>
        private bool isPlayAnim = false;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_baby_quick_carry;
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger<bool>.AddListener(MessengerEventDef.Baby_IsCanCarryInRoom, RefreshBabyCarryStatus);
            Messenger.AddListener(MessengerEventDef.Baby_OnCarryRes, OnCarryBabyRes);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<bool>.RemoveListener(MessengerEventDef.Baby_IsCanCarryInRoom, RefreshBabyCarryStatus);
            Messenger.RemoveListener(MessengerEventDef.Baby_OnCarryRes, OnCarryBabyRes);
        }
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            UIEventListener.Get(btnClose).onClick = OnClickClose;
        }
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            listData = CSingleton<ClientBaby>.Singleton.Babies;
            dataCount = listData.Count;
            wrapContent.minIndex = 0;
            // With no babies, maxIndex becomes -1, an empty range.
            wrapContent.maxIndex = listData.Count - 1;
            wrapContent.onInitializeItem = UpdateContentItems;
            wrapContent.UpdateAllItem(false);

            if (listData.Count == 0)
                lblNoBabyTips.cachedGameObject.SetActive(true);
            else
                lblNoBabyTips.cachedGameObject.SetActive(false);
            // A single baby in the Unknown stage counts as no baby, so the empty tip shows even
            // though the list has one entry.
            if (listData.Count == 1 && listData[0].EnumStage == BabyInfo.Stage.Unknown)
                lblNoBabyTips.cachedGameObject.SetActive(true);

            isPlayAnim = true;
            tpRoot.PlayForward();
            // Invoke finds the method by its name string, so renaming OpenFinished or
            // CloseFinished breaks these calls.
            Invoke("OpenFinished", 0.35f);
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }

        private void UpdateContentItems(GameObject go, int index, int realIndex)
        {
            if (realIndex > 1)
            {
                return;
            }

            UI_Cell_QuickCarryBaby item = go.GetComponent<UI_Cell_QuickCarryBaby>();
            // Out-of-range indices and babies in the Unknown stage hide the cell instead of
            // showing it.
            if (realIndex >= 0 && realIndex < dataCount && listData[realIndex].EnumStage != BabyInfo.Stage.Unknown)
            {
                item.Show(listData[realIndex], this);
            }
            else
            {
                go.gameObject.SetActive(false);
            }
        }

        public void OnClickClose(GameObject go)
        {
            // Ignored while a tween runs, which blocks a double close and any close during the
            // opening slide.
            if (!isPlayAnim)
            {
                isPlayAnim = true;
                tpRoot.PlayReverse();
                Invoke("CloseFinished", 0.35f);
            }
        }

        private void OpenFinished()
        {
            isPlayAnim = false;
        }

        private void CloseFinished()
        {
            UIManager.HideUIWnd(this.UIID);
        }

        private void RefreshBabyCarryStatus(bool isShow)
        {
            // Only false acts: when carrying becomes unavailable the panel closes, and true leaves
            // it open.
            if (isShow == false)
            {
                this.OnClickClose(null);
            }
        }

        private void OnCarryBabyRes()
        {
            if (CSingleton<ClientBaby>.Singleton.GetCarriedBaby() != null)
            {
                var msg = Localization.Get("成功携带宝宝。");
                UIMessageMgr.ShowMessageTips(msg);
            }
            else
            {
                var msg = Localization.Get("成功取消携带宝宝。");
                UIMessageMgr.ShowMessageTips(msg);
            }
            // The panel closes after every carry result, whether the baby was picked up or put
            // down.
            OnClickClose(null);
        }
    }
}
