/*
 * Lists every owned spirit, sorted by quality, in a recycling wrap list. Each cell is handed this
 * window, and carry or uncarry requests go through SpiritCarry and SpiritReset. Both refuse while
 * the currently carried spirit is using a skill; otherwise they show a wait mask and send the
 * change request. The outcome arrives as a succeed or fail message, and either one clears the mask
 * and starts closing; a failure also shows a message localized from the result code. Opening and
 * closing both run the root tween, and isPlayAnim blocks close clicks until the opening delay
 * ends.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Modules.UI
{
    /// <summary>
    /// 精灵快速携带界面
    /// </summary>
    public sealed class UI_SpiritQuickCarryWnd : UIWndBase
    {
        [SerializeField]
        private GameObject btnClose;
        [SerializeField]
        private UIWrapContent wrapContent;

        [SerializeField] private TweenPosition tpRoot;

        [SerializeField]
        private UILabel lblNoSpiritTips;
        /// <summary>
        /// Cached item count, used by UpdateContentItems for its bounds check.
        /// </summary>
        int dataCount;
        /// <summary>
        /// True from the start of opening until OpenFinished, and again once closing starts.
        /// OnClickClose ignores clicks while it is set.
        /// </summary>
        bool isPlayAnim = false;
        /// <summary>
        /// Cleared and refilled on each show, so reopening the window lists every owned creature
        /// once.
        /// </summary>
        List<ClientData.ClientSpiritData> listData = new List<ClientData.ClientSpiritData>();

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_spirit_quick_carry;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(btnClose).onClick = OnClickClose;
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Common.Messenger.Messenger.AddListener("OnSpiritChangeCarriedSucceed", OnSpiritChangeCarriedSucceed);
            Common.Messenger.Messenger<uint>.AddListener("OnSpiritChangeCarriedFail", OnSpiritChangeCarriedFail);
        }
        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Common.Messenger.Messenger.RemoveListener("OnSpiritChangeCarriedSucceed", OnSpiritChangeCarriedSucceed);
            Common.Messenger.Messenger<uint>.RemoveListener("OnSpiritChangeCarriedFail", OnSpiritChangeCarriedFail);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // 排序
            var ownedSpiritList = JallaRa.Network.Utility.CSingleton<ClientData.ClientSpirit>.Singleton.GetAllOwnedSpiritList();
            // Copies into listData before sorting, so the sort reorders only this window's list
            // and not the list returned by GetAllOwnedSpiritList.
            listData.Clear();
            for (int i = 0, max = ownedSpiritList.Count; i < max; ++i)
            {
                listData.Add(ownedSpiritList[i]);
            }
            ClientData.ClientSpiritDataComparerByQuality comparer = new ClientData.ClientSpiritDataComparerByQuality();
            listData.Sort(comparer);

            this.dataCount = listData.Count;
            wrapContent.minIndex = 0;
            // With no spirits, maxIndex becomes -1. No realIndex is then in range, so any
            // initialized cell is hidden and the tip label shows instead.
            wrapContent.maxIndex = listData.Count - 1;
            // The callback must be assigned before UpdateAllItem, which fills the cells through
            // it.
            wrapContent.onInitializeItem = UpdateContentItems;
            wrapContent.UpdateAllItem(false);
            if (listData.Count == 0)
            {
                this.lblNoSpiritTips.cachedGameObject.SetActive(true);
            }
            else
            {
                this.lblNoSpiritTips.cachedGameObject.SetActive(false);
            }
            this.isPlayAnim = true;
            this.tpRoot.PlayForward();
            // Invoke finds OpenFinished by its name string, so that method must keep its name.
            Invoke("OpenFinished", 0.35f);
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }

        void UpdateContentItems(GameObject go, int index, int realIndex)
        {
            UI_Cell_QuickCarry item = go.GetComponent<UI_Cell_QuickCarry>();
            // Wrap cells whose realIndex falls outside the data are deactivated instead of being
            // filled.
            if (realIndex >= 0 && realIndex < this.dataCount)
            {
                item.Show(listData[realIndex],this);
            }
            else
            {
                go.gameObject.SetActive(false);
            }
        }

        #region 携带
        /// <summary>
        /// 携带精灵
        /// </summary>
        /// <param name="singleID">精灵唯一ID</param>
        public void SpiritCarry(string singleID)
        {
            //携带精灵前判断是否正在使用技能,如果是则提示携带其他精灵需要先解除精灵的技能
            var name = JallaRa.Network.Utility.CSingleton<ClientData.ClientSpirit>.Singleton.LeadingSpirit;
            // A carried spirit that is mid-skill blocks any change; the player sees a message and
            // no request is sent.
            if (name != null && JallaRa.Network.Utility.CSingleton<ClientData.ClientSpirit>.Singleton.LeadingSpirit.isUseSkill)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("当前携带精灵使用技能中，不能改变携带精灵，请先解除！"),null,null);
                return;
            }
            UIMessageMgr.ShowMsgWait(true, "");
            // The wait mask stays up until the succeed or fail message arrives.
            JallaRa.Network.Utility.CSingleton<ClientData.ClientSpirit>.Singleton.SendMsgChangeCarried(singleID);
        }

        /// <summary>
        /// 解除携带精灵
        /// </summary>
        public void SpiritReset(string singleID)
        {
            var name = JallaRa.Network.Utility.CSingleton<ClientData.ClientSpirit>.Singleton.LeadingSpirit;
            if (name != null && JallaRa.Network.Utility.CSingleton<ClientData.ClientSpirit>.Singleton.LeadingSpirit.isUseSkill)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("当前携带精灵使用技能中，不能改变携带精灵，请先解除！"), null,null);
                return;
            }
            UIMessageMgr.ShowMsgWait(true, "");
            // Sends the same change request, with string.Empty in place of an id.
            JallaRa.Network.Utility.CSingleton<ClientData.ClientSpirit>.Singleton.SendMsgChangeCarried(string.Empty);
        }

        void OnSpiritChangeCarriedSucceed()
        {
            // Starts the closing tween and then drops the wait mask. If a tween is already
            // running, the close request is ignored.
            OnClickClose(null);
            UIMessageMgr.ShowMsgWait(false, "");
        }

        void OnSpiritChangeCarriedFail(uint resType)
        {
            OnClickClose(null);
            UIMessageMgr.ShowMsgWait(false, "");
            // The numeric result code, turned into a string, is used as the localization key for
            // the failure message.
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(resType.ToString()), null, null);
        }
        #endregion

        void OnClickClose(GameObject go)
        {
            if (!isPlayAnim)
            {
                isPlayAnim = true;
                // Plays the open tween in reverse; the window is hidden only after the 0.35 s
                // delay, in CloseFinished.
                this.tpRoot.PlayReverse();
                Invoke("CloseFinished", 0.35f);
            }
        }

        void OpenFinished()
        {
            isPlayAnim = false;
        }

        void CloseFinished()
        {
            UIManager.HideUIWnd(this.UIID);
        }
    }
}
