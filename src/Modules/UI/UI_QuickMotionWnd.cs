/*
 * Quick-pick window listing the motion items of the selected motion category, both owned and not
 * yet owned. On show it resets the category to Motion_Walk, plays the slide-in tween and selects
 * tab 1. OnReadShow and each tag change rebuild the list from the configured motions, taking bag
 * entries where the player owns them and zero-count placeholders where not. The wrap content then
 * fills the visible rows through UpdateContentItems. Closing plays the tween back and hides the
 * window 0.4 seconds later, and JudgeUseCard updates the current cloth group for an item.
 */
using System.Collections.Generic;
using UnityEngine;
using Common;
using ClientData;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_QuickMotionWnd : UIWndBase
    {
        [SerializeField] private MotionQuickItemCtrl[] actionCardCtrlArray;

        [SerializeField] private GameObject closeUIBtn;
        [SerializeField] private BackAndForthWindow tweenPos;
        [SerializeField] private UIWrapContent wrapContent;

        [SerializeField] private UI_TagManager tagManager;
        [SerializeField] private GameObject tagWalk;
        [SerializeField] private GameObject tagRun;
        [SerializeField] private GameObject tagFly;
        [SerializeField] private UIGrid gridTag;

        private ItemBagFilter_Special motionType;

        private List<ClientItemData> currActCardCfgList;
        private Dictionary<uint, ClientItemData> currMotionkDic;
        private UIPanel panel;

        private bool isfirstRefresh;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_motion_quick;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            UIEventListener.Get(closeUIBtn).onClick = ClickCloseUIBtn;

            tagManager.onChooseHandle += OnChangeTag;

            wrapContent.onInitializeItem = UpdateContentItems;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            motionType = ItemBagFilter_Special.Motion_Walk;
            isfirstRefresh = true;

            if (null != tweenPos)
            {
                tweenPos.Show();
            }

            tagManager.SetSelectedIndex(1);
            gridTag.Reposition();
        }

        public override void OnReadShow()
        {
            base.OnReadShow();

            RefreshItemList();
        }

        private void ClickCloseUIBtn(GameObject go)
        {
            HidePanel();
        }

        public void HidePanel()
        {
            if (null != tweenPos)
            {
                tweenPos.Hide();
            }

            // The hide is delayed by 0.4 seconds so the slide-out tween can play before the window
            // is hidden.
            Invoke("HideGameObj", 0.4f);
        }

        private void HideGameObj()
        {
            UIManager.HideUIWnd(UIID);
        }

        private void OnChangeTag(int index)
        {
            // The tab index is offset by 4 to form the filter value: tab 0 gives value 4 and tab 1
            // gives value 5, so the tab order must follow the enum from 4 onward.
            motionType = (ItemBagFilter_Special) (index + 4);

            RefreshItemList();
        }

        private void RefreshItemList()
        {
            // Both collections are allocated on the first refresh, then cleared and reused on
            // later ones.
            if (currActCardCfgList == null)
            {
                currActCardCfgList = new List<ClientItemData>();
                currMotionkDic = new Dictionary<uint, ClientItemData>();
            }

            panel = wrapContent.gameObject.GetComponentInParent<UIPanel>();
            // The scroll view returns to its start on every refresh.
            ResetScView(panel);

            currActCardCfgList.Clear();
            currMotionkDic.Clear();

            List<ClientItemData> actMotionList = CSingleton<ClientItem>.Singleton.GetFilteredBagOfSpecial(motionType);
            List<Item_t_motion> showList = Config_t_motion.Singleton.GetMotions(motionType);
            // The list follows the config order. Every bag entry with a matching ID is added, so
            // duplicates each get a row, and a motion that is not owned gets a new item whose
            // Count is 0.
            for (int i = 0; i < showList.Count; i++)
            {
                List<ClientItemData> filterList = actMotionList.FindAll(s => s.ItemID == showList[i].f_id);
                if (filterList.Count > 0)
                {
                    currActCardCfgList.AddRange(filterList);
                }
                else
                {
                    ClientItemData tempData = ClientItemData.CreateItem(showList[i].f_id);
                    tempData.Count = 0;
                    currActCardCfgList.Add(tempData);
                }
            }

            // Old rows are hidden and their icons cleared before UpdateAllItem fills them again
            // from the rebuilt list.
            NGUITools.SetActiveChildren(wrapContent.gameObject, false);
            ClearItemIcon();

            if (currActCardCfgList != null)
            {
                wrapContent.minIndex = 0;
                // UpdateContentItems rejects any realIndex outside the list, so rows past the last
                // entry are left hidden.
                wrapContent.maxIndex = currActCardCfgList.Count;
                wrapContent.UpdateAllItem();
            }
        }

        private void ResetScView(UIPanel panel)
        {
            panel.transform.localPosition = Vector3.zero;
            panel.clipOffset = Vector2.zero;
        }

        private void UpdateContentItems(GameObject go, int wrapIndex, int realIndex)
        {
            MotionQuickItemCtrl itemCtrl = go.GetComponent<MotionQuickItemCtrl>();

            if (null == itemCtrl ||
                currActCardCfgList == null ||
                realIndex < 0 ||
                currActCardCfgList.Count <= realIndex)
            {
                return;
            }

            // A row counts as owned when its item count is nonzero; the placeholders built with
            // Count 0 show as not owned.
            itemCtrl.InitUI(currActCardCfgList[realIndex], currActCardCfgList[realIndex].Count != 0, this);
        }

        private void ClearItemIcon()
        {
            MotionQuickItemCtrl[] itemCtrlArry = wrapContent.GetComponentsInChildren<MotionQuickItemCtrl>();
            if (itemCtrlArry != null)
            {
                for (int i = 0; i < itemCtrlArry.Length; i++)
                {
                    itemCtrlArry[i].Clear();
                }
            }
        }

        /// <summary>
        /// If the item is already in the current cloth group, the change is requested with 0 for
        /// its clothing slot; otherwise it is requested with the item's SingleID for that slot.
        /// </summary>
        public static void JudgeUseCard(ClientItemData config)
        {
            if (CSingleton<ClientClothGroups>.Singleton.IsInCurrentClothGroup(config.ItemID))
            {
                var t = CSingleton<ClientClothGroups>.Singleton.GetChangedClothGroupData(0,
                    (ItemCloth_3rdType) config.GetClothPos());
                CSingleton<ClientClothGroups>.Singleton.UpdateClothGroup(t);
            }
            else
            {
                var t = CSingleton<ClientClothGroups>.Singleton.GetChangedClothGroupData(config.SingleID,
                    (ItemCloth_3rdType) config.GetClothPos());
                CSingleton<ClientClothGroups>.Singleton.UpdateClothGroup(t);
            }
        }
    }
}
