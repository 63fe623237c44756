/*
 * Holds the data passed to a gift preview window and runs that window, which lists every distinct
 * item the gift's drop tables can yield. OnShowWnd reads PreviewData from the window data and
 * prepares the wrap-content row cells on first show. It then merges the drop tables named in
 * m_DropsId into m_RewardItemList and sizes the scroll list to it. The wrap helper then calls
 * OnInitializeRewardItem for each visible row, which hands that row an index range into the list.
 * SetTexture runs before the list is built and OnShowWndEx after it; both are virtual hooks for
 * subclasses.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using ClientData;
using UnityEngine;
using Common;
using Modules.UI;
using Network;
using JallaRa;
using static Config_t_consume;

namespace Modules.UI
{
    /// <summary>
    /// Window payload carried in UIWndData.ExData. OnShowWnd reads only m_DropsId from it, and the
    /// whole object is passed on to each row.
    /// </summary>
    public class PreviewData
    {
        public uint m_GiftItemId = 0;
        public uint m_OpenTime = 0;
        public List<uint> m_LuckyDrawTimes = null;
        public List<uint> f_LuckyDrawRewardId;
        public List<uint> m_DropsId;
    }

    public class UI_Mall_Gift_PreviewWnd : UIWndBase
    {
        [SerializeField]
        protected UITextureEx m_TxBg;
        [SerializeField]
        UIWrapContentHelper m_WarpRewardItemHelper;
        [SerializeField]
        GameObject m_PrefabRewardItemRow;
        [SerializeField]
        GameObject m_BtnClose;
        /// <summary>
        /// Row controllers collected from the prepared cells, indexed by the wrap index in
        /// OnInitializeRewardItem.
        /// </summary>
        List<UI_Cell_MallGiftRewardRow> m_RewardRows = new List<UI_Cell_MallGiftRewardRow>();
        protected List<GameHelper.RewardItem> m_RewardItemList = new List<GameHelper.RewardItem>();
        PreviewData previewData = null;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_mall_gift_preview;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            m_WarpRewardItemHelper.onInitItem = OnInitializeRewardItem;
            UIEventListener.Get(m_BtnClose).onClick = OnClickClose;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            previewData = wndData.ExData as PreviewData;

            List<uint> listDrops = previewData.m_DropsId;
            SetTexture();
            // Cells are prepared only on the first show, so a reopened window reuses the same
            // rows. Each cell is named by its index, and only cells carrying a row component are
            // kept.
            if (!m_WarpRewardItemHelper.WasInitPrefab)
            {
                List<GameObject> items = m_WarpRewardItemHelper.PrepareCell(m_PrefabRewardItemRow);
                for (int i = 0, max = items.Count; i < max; ++i)
                {
                    items[i].name = i.ToString();
                    UI_Cell_MallGiftRewardRow itemctrl = items[i].GetComponent<UI_Cell_MallGiftRewardRow>();
                    if (itemctrl)
                    {
                        m_RewardRows.Add(itemctrl);
                    }
                }
            }

            // Items are deduplicated by item ID across all drop tables, keeping the first entry
            // seen; drop IDs with no config are skipped. For example, tables [A×1, B×2] and [A×5,
            // C×1] give A×1, B×2, C×1.
            HashSet<uint> hashSet = new HashSet<uint>();
            m_RewardItemList.Clear();
            for (int i = 0, max = listDrops.Count; i < max; ++i)
            {
                Item_t_drop config = Config_t_drop.Singleton.GetConfig(listDrops[i]);
                if (config != null)
                {
                    List<GameHelper.RewardItem> drops = config.m_DropData;
                    for (int j = 0; j < drops.Count; j++)
                    {
                        if (hashSet.Contains(drops[j].ItemID) == false)
                        {
                            hashSet.Add(drops[j].ItemID);
                            m_RewardItemList.Add(drops[j]);
                        }
                    }
                }
            }

            // The list is sized to the item count, the scroll bar is hidden, and panel and cell
            // positions are reset for the new contents.
            m_WarpRewardItemHelper.SetItemRange(m_RewardItemList.Count);
            m_WarpRewardItemHelper.SetScrollBarIsShow(false);
            m_WarpRewardItemHelper.ResetPanelAndClildPos();

            OnShowWndEx();
        }

        protected virtual void SetTexture()
        {
            m_TxBg.SetMainTexture("UI_BG/", "idol_road_popwnd", true);
        }

        protected virtual void OnShowWndEx()
        {
        }

        void OnInitializeRewardItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // wrapIndex picks the pooled row, and minIndex to maxIndex is the part of the reward
            // list that row displays.
            m_RewardRows[wrapIndex].InitData(minIndex, maxIndex, m_RewardItemList, previewData, this);
        }

        public void ShowGiftInfo(ClientItemData item)
        {
            // Opens item info synchronously, with the mall window flag as the second argument.
            UIManager.ShowUISync(UIFlag.ui_item_info, UIFlag.ui_mall, item);
        }

        void OnClickClose(GameObject go)
        {
            UIManager.HideUIWnd(m_UIID);
        }
    }
}
