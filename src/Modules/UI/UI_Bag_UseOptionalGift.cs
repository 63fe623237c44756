/*
 * Popup for using a gift item, where the player picks how many to use with a slider and picks one
 * reward from a row of cells. OnShowWnd reads the item passed as ExData, sets up the slider and
 * count label, loads the icon and starts LoadUICell. LoadUICell loads the cell prefab once, builds
 * cells for the reward list that matches the player's sex and marks the selected cell. Cells
 * report picks and info requests through Messenger messages. OK sends the count and the selected
 * index with UseItem, and the window closes only when a true OnUseItemRes arrives.
 */
using Common; using GameHelper = JallaRa.GameHelper;
using Common.Messenger;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Bag_UseOptionalGift : UI_PopupWnd
    {
        [SerializeField]
        private GameObject m_BtnMin;
        [SerializeField]
        private GameObject m_BtnMax;
        [SerializeField]
        private UILabel m_LabelItemName;
        [SerializeField]
        private UILabel m_LabelUseCount;
        [SerializeField]
        private UITexture m_TxItemIcon;
        [SerializeField]
        private UISlider m_SliderCount;
        [SerializeField]
        private GameObject m_CellParent;
        /// <summary>
        /// Horizontal spacing in local units between reward cells; with 150, cells sit at x = 0,
        /// 150, 300 and so on.
        /// </summary>
        [SerializeField]
        private int m_CellWidth = 150;

        /// <summary>
        /// Upper bound of the slider, taken from the item count and capped at 99 in OnShowWnd.
        /// </summary>
        private uint m_MaxCount = 1;
        private uint m_UseCount = 1;
        private uint m_TempUseCount;
        /// <summary>
        /// Slider value just under the first step. SliderOnChange pushes the slider back up to it,
        /// so the count never drops under 1.
        /// </summary>
        private float m_OnStepValue;
        /// <summary>
        /// Index into m_ListItems of the chosen reward, also sent as the choice byte with UseItem.
        /// </summary>
        private int m_NowSelectIndex;
        /// <summary>
        /// Hidden cell template, loaded on the first show and kept for later shows as a child of
        /// this window.
        /// </summary>
        private GameObject m_PrefabCell;
        private UIPanel m_CellPanel;
        private uint m_ItemID;
        private long m_ItemSingleID;
        private List<UI_Cell_OptionalGift_Item> m_ListItems = new();
        private NGUIAssetItem m_asset;
        private MainImageAssetItem m_IconElem;

        /// <summary>
        /// Opens this window with the item as ExData, which OnShowWnd reads.
        /// </summary>
        public static void CreateWnd(ClientData.ClientItemData item)
        {
            UIManager.ShowUISync(UIFlag.ui_bag, UIFlag.ui_use_selectable_gift, UIFlag.none, false, item, UIFlag.none);
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_use_selectable_gift;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            UIEventListener.Get(m_BtnMin).onClick = ClickBtnMin;
            UIEventListener.Get(m_BtnMax).onClick = ClickBtnMax;
            EventDelegate.Add(m_SliderCount.onChange, SliderOnChange);
        }

        /// <summary>
        /// Example with m_MaxCount 5: m_OnStepValue is about 0.19999. A value of 0 is lifted to it,
        /// which rounds to a count of 1, and 0.6 gives Round(3.0) = 3. The label is redrawn only
        /// when the rounded count changes.
        /// </summary>
        private void SliderOnChange()
        {
            if (m_SliderCount.value < m_OnStepValue)
            {
                m_SliderCount.value = m_OnStepValue;
            }
            else
            {
                this.m_TempUseCount = (uint)Mathf.Round(m_SliderCount.value * m_MaxCount);
                if (m_UseCount != m_TempUseCount)
                {
                    m_UseCount = m_TempUseCount;
                    RefreshUIByCount();
                }
            }
        }

        /// <summary>
        /// RemoveMessage takes off each listener added here, using the same handler.
        /// </summary>
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger<int>.AddListener("GiftSelectableSelectedItem", OnItemSelectedHandle);
            Messenger<ClientData.ClientItemData>.AddListener("GiftSelectableShowItemInfo", OnShowItemInfoHandle);
            Messenger.AddListener("ItemInfoWndClose", OnItemInfoWndCloseHandle);
            Messenger<bool>.AddListener("OnUseItemRes", OnUseItemResHandle);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<int>.RemoveListener("GiftSelectableSelectedItem", OnItemSelectedHandle);
            Messenger<ClientData.ClientItemData>.RemoveListener("GiftSelectableShowItemInfo", OnShowItemInfoHandle);
            Messenger.RemoveListener("ItemInfoWndClose", OnItemInfoWndCloseHandle);
            Messenger<bool>.RemoveListener("OnUseItemRes", OnUseItemResHandle);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // Without an item nothing is reset, so the window keeps whatever the previous show
            // set.
            if (wndData.ExData == null)
            {
                return;
            }

            ClientData.ClientItemData item = (ClientData.ClientItemData)wndData.ExData;
            m_ItemID = item.ItemID;
            m_ItemSingleID = item.SingleID;

            m_LabelItemName.text = item.ConfigData.f_Name;

            this.m_UseCount = 1;
            this.m_MaxCount = item.Count;
            // The cap also keeps the count within the byte that OnClickBtnOk sends.
            if (m_MaxCount > 99)
            {
                m_MaxCount = 99;
            }

            // With more than one item the slider gets m_MaxCount + 1 steps, covering 0 through
            // m_MaxCount; 5 items give 6 steps. A single item gets 1 step.
            if (m_MaxCount == 1)
            {
                this.m_SliderCount.numberOfSteps = (int)m_MaxCount;
            }
            else
            {
                this.m_SliderCount.numberOfSteps = (int)m_MaxCount + 1;
            }

            // The start value is 1/m_MaxCount less a small margin: 0.2 - 0.00001 for 5 items, or
            // 0.99999 for one item. The slider starts there, so the first count shown is 1.
            m_OnStepValue = Mathf.Clamp01(1.0f / m_MaxCount) - 0.00001f;
            m_SliderCount.value = m_OnStepValue;

            RefreshUIByCount();

            m_NowSelectIndex = 0;

            // The panel holding the cells is looked up once and reused. It is passed to
            // CommonFunc.ResetUIPanelPos on every show.
            if (m_CellPanel == null)
            {
                m_CellPanel = NGUITools.FindInParents<UIPanel>(m_CellParent);
            }
            CommonFunc.ResetUIPanelPos(m_CellPanel);

            // Any icon from the previous show is released before the new one loads. The texture is
            // set in the load callback, so it may appear after this method returns.
            ClearTxIcon();
            this.m_IconElem = new MainImageAssetItem("ItemIcon/", CSingleton<ClientData.ClientItem>.Singleton.GetItemIconName(item.ConfigData), true);
            m_IconElem.Load(() =>
            {
                m_TxItemIcon.mainTexture = this.m_IconElem.TexObject;
            });

            // Cells are built in a coroutine on the shared UICoroutine runner, since the prefab
            // may need several frames to load.
            UICoroutine.uiCoroutine.StartCoroutine(LoadUICell(item));
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // Cells are only hidden, not destroyed, so the next show reuses them. The loaded asset
            // handle is released.
            foreach (var cell in m_ListItems)
            {
                cell.HideUI();
            }

            ClearTxIcon();
            if (m_asset != null)
            {
                m_asset.Destroy();
                m_asset = null;
            }
        }

        /// <summary>
        /// Waits for the cell prefab, reads the gift config, then fills or hides cells so that only
        /// the rewards for the player's sex are shown.
        /// </summary>
        IEnumerator LoadUICell(ClientData.ClientItemData item)
        {
            // The prefab loads only on the first show, and later shows skip this block. The loop
            // polls once per frame until the load callback has set the prefab.
            if (!m_PrefabCell)
            {
                m_asset = new NGUIAssetItem(UIFlag.ui_bag, "UI_Cell_GiftSelectable_Item");
                m_asset.Load(() =>
                {
                    m_PrefabCell = m_asset.Instantiate(transform);
                    m_PrefabCell.SetActive(false);
                });
                while (!m_PrefabCell)
                {
                    yield return null;
                }

            }

            yield return null;

            var config_gift = Config_t_gift.Singleton.GetConfig(item.ItemID);
            if (config_gift == null)
            {
                Debug.LogError("UI_Bag_UseGift_Selectable get Item_t_gift is null!! ID: " + item.ItemID);
                yield break;
            }

            // Boy reads the male reward string; any other sex reads the female one.
            string strRewards = (CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleSex == ClientData.Sex_Type.Boy) ? config_gift.f_RewardMaleItem : config_gift.f_RewardFemaleItem;

            var rewardItems = GameHelper.ParseRewards(strRewards);
            var rewarCount = rewardItems.Count;
            // Cells are only ever added, never removed. If 3 rewards need showing and 2 cells
            // exist, one cell is added and all cells are placed again at i * m_CellWidth.
            if (rewarCount > m_ListItems.Count)
            {
                var num = rewardItems.Count - m_ListItems.Count;
                for (var i = 0; i < num; i++)
                {
                    var go = NGUITools.AddChild(m_CellParent, m_PrefabCell);
                    m_ListItems.Add(go.GetComponent<UI_Cell_OptionalGift_Item>());
                }

                yield return null;

                //让物体排序
                for (var i = 0; i < m_ListItems.Count; i++)
                {
                    m_ListItems[i].transform.localPosition = new Vector3(i * m_CellWidth, 0, 0);
                }
            }

            // Cells beyond the reward count are hidden; with 5 cells and 3 rewards, cells 3 and 4
            // are hidden.
            for (var i = 0; i < m_ListItems.Count; i++)
            {
                if (i < rewarCount)
                {
                    m_ListItems[i].InitUI(rewardItems[i], i);
                    if (i == 0)
                    {
                        m_ListItems[m_NowSelectIndex].SetSelected(true);
                    }
                    else
                    {
                        m_ListItems[i].SetSelected(false);
                    }
                }
                else
                {
                    m_ListItems[i].HideUI();
                }
            }
        }



        void ClearTxIcon()
        {
            if (this.m_IconElem != null)
            {
                this.m_IconElem.Destroy();
                this.m_IconElem = null;
                this.m_TxItemIcon.mainTexture = null;
            }
        }

        private void RefreshUIByCount()
        {
            m_LabelUseCount.text = $"{m_UseCount}/{m_MaxCount}";
        }

        /// <summary>
        /// index must fall inside m_ListItems. Reselecting the current cell does nothing; otherwise
        /// the old cell is cleared before the new one is marked.
        /// </summary>
        private void SetSelected(int index)
        {
            if (index == m_NowSelectIndex)
            {
                return;
            }
            m_ListItems[m_NowSelectIndex].SetSelected(false);
            m_NowSelectIndex = index;
            m_ListItems[m_NowSelectIndex].SetSelected(true);
        }

        private void OnItemSelectedHandle(int index)
        {
            this.SetSelected(index);
        }

        private void OnShowItemInfoHandle(ClientData.ClientItemData itemData)
        {
            UIManager.ShowUISync(UIFlag.ui_item_info, UIFlag.none, itemData);
        }

        private void OnItemInfoWndCloseHandle()
        {
            
        }

        /// <summary>
        /// Moves the slider to its low end. SliderOnChange then turns 0 into a count of 1, while
        /// the max button's 1 becomes m_MaxCount.
        /// </summary>
        private void ClickBtnMin(GameObject go)
        {
            m_SliderCount.value = 0;
        }

        private void ClickBtnMax(GameObject go)
        {
            m_SliderCount.value = 1;
        }

        /// <summary>
        /// Sends the count and the selected index, each cast to byte. The window stays open until
        /// OnUseItemResHandle sees success.
        /// </summary>
        protected override void OnClickBtnOk(GameObject go)
        {
            CSingleton<ClientData.ClientItem>.Singleton.UseItem(this.m_ItemSingleID, (byte)m_UseCount, (byte)m_NowSelectIndex);
        }

        /// <summary>
        /// A false result leaves the window open with its current choices.
        /// </summary>
        private void OnUseItemResHandle(bool result)
        {
            if (result)
            {
                this.CloseWnd();
            }
        }
    }
}
