/*
 * A picker window listing the bag items of one baby travel category. Create stores the category in
 * the static type field and passes the item list as window data. OnShowWnd sets the title from the
 * category and builds one UI_Baby_Item per item once the cell prefab loads. Picking an item
 * broadcasts Baby_AddTravelTool with it, closing broadcasts the same event with null, and both
 * close the window. An empty list shows a hint, with a button to the mall for every category
 * except BabyNative.
 */
using UnityEngine;
using Common;
using ClientData;
using Analysis;
using System.Collections.Generic;
using Common.Messenger;

namespace Modules.UI
{
    public class UI_Baby_ShowItemWnd : UI_AutoSortDepthWnd
    {
        [SerializeField]
        private GameObject m_closeBtn;

        [SerializeField]
        private UILabel m_titleLabel;

        [SerializeField]
        private UITable m_tabel;
        [SerializeField]
        private UILabel m_nullHintLabel;
        [SerializeField]
        private UIScrollView m_scrollView;

        [SerializeField]
        private GameObject m_doBtn;

        private List<ClientItemData> m_dataList;
        private NGUIAssetItem m_asset;

        private List<UI_Baby_Item> m_uiItemList = new List<UI_Baby_Item>();

        /// <summary>
        /// Static, so it holds across windows; Create must set it before showing, since only the
        /// list travels as window data.
        /// </summary>
        public static ItemExpendable_2ndType type;

        protected override UIFlag UIFlag
        {
            get { return UIFlag.ui_baby_show_item; }
        }

        public static void Create(ItemExpendable_2ndType type, List<ClientItemData> list)
        {
            UI_Baby_ShowItemWnd.type = type;
            UIManager.ShowUISync(UIFlag.ui_baby_house, UIFlag.ui_baby_show_item, UIFlag.none, false, list);
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            UIEventListener.Get(m_closeBtn).onClick = Hide;
            UIEventListener.Get(m_doBtn).onClick = go =>
            {
                Hide(null);
                UI_BabyMallWnd.Create(MallFilter_Main.Item);
            };
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // With no window data the list from the previous showing is kept.
            if (wndData.ExData != null)
            {
                m_dataList = (List<ClientItemData>)wndData.ExData;
            }

            // A category outside these five leaves the title as it was.
            if (type == ItemExpendable_2ndType.BabyFood)
            {
                m_titleLabel.text = Localization.Get("口粮列表");
            }
            else if (type == ItemExpendable_2ndType.BabyLucky)
            {
                m_titleLabel.text = Localization.Get("开运物列表");
            }
            else if (type == ItemExpendable_2ndType.BabyTool)
            {
                m_titleLabel.text = Localization.Get("工具列表");
            }
            else if (type == ItemExpendable_2ndType.BabyGod)
            {
                m_titleLabel.text = Localization.Get("神器列表");
            }
            else if (type == ItemExpendable_2ndType.BabyNative)
            {
                m_titleLabel.text = Localization.Get("特产列表");
            }

            if (m_dataList != null && m_dataList.Count > 0)
            {
                m_nullHintLabel.cachedGameObject.SetActive(false);
                m_doBtn.SetActive(false);
                var parent = m_tabel.gameObject;
                // Cells are built asynchronously in the load callback, scaled to 0.8, wired to
                // OnClickedItem and this scroll view, then laid out by one Reposition.
                UI_Baby_Item.LoadPrefab((asset, prefab) =>
                {
                    // The asset is held so OnHideWnd can destroy it.
                    m_asset = asset;
                    foreach(var data in m_dataList)
                    {
                        UI_Baby_Item comp = UI_Baby_Item.Copy(parent, prefab, 0.8f);
                        comp.Show(data, OnClickedItem);
                        comp.AddScrollView(m_scrollView);
                        m_uiItemList.Add(comp);
                    }
                    m_tabel.Reposition();
                });
            }
            else
            {
                // BabyNative items come from travel, so the hint points there and the mall button
                // stays hidden.
                if (type == ItemExpendable_2ndType.BabyNative)
                {
                    m_nullHintLabel.text = Localization.Get("宝宝“旅行”有机会获得特产");
                    m_doBtn.SetActive(false);
                }
                else
                {
                    m_nullHintLabel.text = Localization.Get("空空如也，快去“杂货铺”采购吧！");
                    m_doBtn.SetActive(true);
                }

                m_nullHintLabel.cachedGameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Listeners receive the picked item before the window closes.
        /// </summary>
        private void OnClickedItem(ClientItemData data)
        {
            Messenger<ClientItemData>.Broadcast(MessengerEventDef.Baby_AddTravelTool, data);
            Close();
        }

        /// <summary>
        /// Broadcasting null lets a waiting cell remove its listener even when nothing is picked.
        /// </summary>
        private void Hide(GameObject go)
        {
            Messenger<ClientItemData>.Broadcast(MessengerEventDef.Baby_AddTravelTool, null);
            Close();
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();

            // Only the prefab asset is destroyed here; the cells in m_uiItemList are not.
            if (m_asset != null)
            {
                m_asset.Destroy();
                m_asset = null;
            }
        }
    }
}
