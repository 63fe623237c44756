/*
 * Previews a set of reward items in a table whose frame grows with the number of rows. OnShowWnd
 * takes a ClientItemData array from the window data and stretches the drag area, background and
 * clip region by the same extra height. It then adds one GoodsItemCtrl per item at minimum scale
 * and repositions the table.
 */
using ClientData;
using UnityEngine;

namespace Modules.UI
{
    internal class UI_ItemRewardPreviewWnd : UI_AutoSortDepthWnd
    {
        [SerializeField] private BackAndForthWindow m_animWindow;

        [SerializeField] private UITextureEx m_TexBg;
        [SerializeField] private GameObject m_btnClose;
        [SerializeField] private UITable m_table;
        [SerializeField] private UIScrollView scrollView;
        [SerializeField] private UIWidget m_Drag;

        [SerializeField] private int m_MaxRow = 2;
        [SerializeField] private bool m_HasHalfRow = true;

        /// <summary>
        /// Opens this preview through UIManager, with the items carried as the window's extra data.
        /// </summary>
        public static void Create(ClientItemData[] items)
        {
            UIManager.ShowUISync(UIFlag.ui_item_reward, UIFlag.ui_item_reward_preview, UIFlag.none, false, items);
        }

        protected override UIFlag UIFlag
        {
            get { return UIFlag.ui_item_reward_preview; }
        }

        public override void InitWndOnStart()
        {
            UIEventListener.Get(m_btnClose).onClick = OnClickClose;
        }

        private void OnClickClose(GameObject go)
        {
            m_animWindow.Hide();
            // Close runs through the animation's OnHide callback rather than at once.
            m_animWindow.OnHide = Close;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            m_TexBg.SetMainTexture("CommonTex/", "panel_bg_new", true, false, false);

            var items = (ClientItemData[]) wndData.ExData;
            int deltaHeight;
            {
                // Extra rows count only when the items exceed one table row. For example, 7 items
                // in 5 columns give 1.
                int row = items.Length > m_table.columns ? (int) ((float) items.Length / m_table.columns) : 0;
                int halfRowHeight = 0;
                // Once the rows reach m_MaxRow (2 by default), the height stops at one row, plus
                // 60 for a half row when m_HasHalfRow is set. For example, 12 items in 5 columns
                // give 120 + 60 = 180.
                if (row > m_MaxRow - 1)
                {
                    if (m_HasHalfRow)
                    {
                        halfRowHeight = 60;
                    }

                    row = 1;
                }

                int rowHeight = row > 0 ? row * 120 + halfRowHeight : 0;
                deltaHeight = rowHeight;

                m_Drag.height += deltaHeight;
                m_TexBg.height += deltaHeight;
                // Moves the table up by half the extra height so it stays aligned with the
                // enlarged frame.
                m_table.transform.localPosition = new Vector3(-240, 44+deltaHeight/2);
                scrollView.panel.baseClipRegion = new Vector4(0, -18, 476, 120 + deltaHeight);
            }

            for (int i = 0; i < items.Length; i++)
            {
                var goodCtrl = NGUITools.AddChild(m_table.gameObject, GoodsItemCtrl.prefab).GetComponent<GoodsItemCtrl>();
                goodCtrl.Show(items[i]);
                goodCtrl.SetScale(GoodsItemCtrl.minScale);
                goodCtrl.AddScrollView(scrollView);
            }

            m_table.Reposition();
        }
    }
}
