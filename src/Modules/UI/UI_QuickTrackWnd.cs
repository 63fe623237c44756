/*
 * Quick-pick window for footprint items, shown for a role ID passed in the window data. Each
 * refresh takes the owned footprints from the bag and, on the first refresh after showing, moves
 * the first equipped one to the front. Every configured footprint the bag lacks is then added as a
 * locked placeholder. Rows list the owned items first, then the placeholders, and
 * UpdateContentItems sends each row to its TrackQuickItemCtrl with the role ID and an owned flag.
 * Closing plays the tween back and hides the window 0.4 seconds later.
 */
using System.Collections.Generic;
using UnityEngine;
using Common;
using ClientData;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_QuickTrackWnd : UIWndBase
    {
        [SerializeField] private TrackQuickItemCtrl[] actionCardCtrlArray;

        [SerializeField] private GameObject closeUIBtn;
        [SerializeField] private BackAndForthWindow tweenPos;
        [SerializeField] private UIWrapContent wrapContent;

        [SerializeField] private UI_TagManager tagManager;
        [SerializeField] private GameObject tagTrackGo;
        [SerializeField] private UIGrid gridTag;

        private bool isClickSelf;
        private uint currRoleId;

        private List<ClientItemData> currActCardCfgList;
        private List<ClientItemData> trackShowList;
        private Dictionary<uint, ClientItemData> currTrackDic;
        private UIPanel panel;

        private bool isfirstRefresh;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_track_quick;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            UIEventListener.Get(closeUIBtn).onClick = ClickCloseUIBtn;

            tagManager.onChooseHandle += OnChangeTag;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            if (wndData != null && wndData.ExData != null)
            {
                // Without ExData the role ID from the previous show is kept.
                currRoleId = (uint) wndData.ExData;
            }

            // Compares the shown role with the local player's RoleID.
            isClickSelf = currRoleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;

            tagTrackGo.SetActive(true);

            // Allows the equipped-first swap once in the next refresh.
            isfirstRefresh = true;

            gridTag.Reposition();

            if (null != tweenPos)
            {
                tweenPos.Show();
            }

            tagManager.SetSelectedIndex(1);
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


            Invoke("HideGameObj", 0.4f);
        }

        private void HideGameObj()
        {
            UIManager.HideUIWnd(UIID);
        }

        private void OnChangeTag(int index)
        {
            RefreshItemList();
        }

        private void RefreshItemList()
        {
            if (currActCardCfgList == null)
            {
                currActCardCfgList = new List<ClientItemData>();
                currTrackDic = new Dictionary<uint, ClientItemData>();
            }

            if (trackShowList == null)
            {
                trackShowList = new List<ClientItemData>();
            }

            panel = wrapContent.gameObject.GetComponentInParent<UIPanel>();
            ResetScView(panel);

            // Both lists are rebuilt from scratch on every refresh, including tag changes.
            trackShowList.Clear();
            currActCardCfgList.Clear();
            currTrackDic.Clear();

            //筛选出自己的足迹
            currActCardCfgList = CSingleton<ClientItem>.Singleton.GetFilteredBagOfSpecial(ItemBagFilter_Special.Track);


            Item_t_footprint[] footPrintArray = Config_t_footprint.Singleton.Array;


            for (int i = 0; i < currActCardCfgList.Count; i++)
            {
                // Entries are keyed by ItemID, so a later item with the same ID overwrites an
                // earlier one.
                currTrackDic[currActCardCfgList[i].ItemID] = currActCardCfgList[i];
                // The first equipped item found swaps places with index 0; for example, an
                // equipped item at index 3 trades places with the item at 0. The flag clears only
                // when an equipped item is found, so if none is equipped a later refresh can still
                // perform the swap.
                if (currActCardCfgList[i].IsEquiped &&
                    isfirstRefresh)
                {
                    isfirstRefresh = false;
                    if (i != 0)
                    {
                        ClientItemData tmpTrack = currActCardCfgList[i];
                        currActCardCfgList[i] = currActCardCfgList[0];
                        currActCardCfgList[0] = tmpTrack;
                    }
                }
            }

            //查找未解锁的足迹
            foreach (var t in footPrintArray)
            {
                // Every footprint in the config that is missing from the bag becomes a fresh
                // locked item.
                if (!currTrackDic.ContainsKey(t.f_ItemID))
                {
                    trackShowList.Add(ClientItemData.CreateItem(t.f_ItemID));
                }
            }

            NGUITools.SetActiveChildren(wrapContent.gameObject, false);
            ClearItemIcon();

            if (currActCardCfgList != null)
            {
                wrapContent.minIndex = 0;
                // The last valid index covers both lists. For example, 3 owned and 5 locked items
                // give indices 0 to 7.
                wrapContent.maxIndex = (currActCardCfgList.Count + trackShowList.Count) - 1;
                // The row callback is attached on the first refresh and reused after that.
                if (wrapContent.onInitializeItem == null)
                {
                    wrapContent.onInitializeItem = UpdateContentItems;
                }

                wrapContent.UpdateAllItem();
            }
        }

        private void ResetScView(UIPanel panel)
        {
            panel.transform.localPosition = Vector3.zero;
            panel.clipOffset = Vector2.zero;
        }

        private void UpdateContentItems(GameObject go, int index, int realIndex)
        {
            TrackQuickItemCtrl itemCtrl = go.GetComponent<TrackQuickItemCtrl>();

            if (null == itemCtrl ||
                currActCardCfgList == null)
            {
                return;
            }

            int currCount = currActCardCfgList.Count;

            if (realIndex >= (currCount + trackShowList.Count) || realIndex < 0)
            {
                return;
            }


            // Indices below the owned count map to owned items; the rest map into the placeholders
            // offset by that count. For example, with 3 owned items realIndex 4 shows
            // trackShowList[1] as locked.
            if (currCount != 0 && realIndex < currCount)
            {
                itemCtrl.InitUI(currActCardCfgList[realIndex], currRoleId, true, this);
            }
            else
            {
                itemCtrl.InitUI(trackShowList[realIndex - currCount], currRoleId, false, this);
            }
        }

        private void ClearItemIcon()
        {
            TrackQuickItemCtrl[] itemCtrlArry = wrapContent.GetComponentsInChildren<TrackQuickItemCtrl>();
            if (itemCtrlArry != null)
            {
                for (int i = 0; i < itemCtrlArry.Length; i++)
                {
                    itemCtrlArry[i].Clear();
                }
            }
        }

        public static void JudgeUseCard(uint roleID, ClientItemData trackConfig)
        {
            // If the item is already in the current cloth group, the change is requested with 0
            // for its clothing slot; otherwise it is requested with the item's SingleID for that
            // slot.
            if (CSingleton<ClientClothGroups>.Singleton.IsInCurrentClothGroup(trackConfig.ItemID))
            {
                var t = CSingleton<ClientClothGroups>.Singleton.GetChangedClothGroupData(0,
                    (ItemCloth_3rdType) trackConfig.GetClothPos());
                CSingleton<ClientClothGroups>.Singleton.UpdateClothGroup(t);
            }
            else
            {
                var t = CSingleton<ClientClothGroups>.Singleton.GetChangedClothGroupData(trackConfig.SingleID,
                    (ItemCloth_3rdType) trackConfig.GetClothPos());
                CSingleton<ClientClothGroups>.Singleton.UpdateClothGroup(t);
            }
        }
    }
}
