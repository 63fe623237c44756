/*
 * Shows a scrolling list of every spirit medicament config entry through a wrap-content helper
 * that recycles a fixed pool of cells. OnShowWnd reloads the data and builds the pool once. It
 * then sets the row count, and the helper calls OnInitializeItem to bind a data row to a pooled
 * cell. A use-item response message makes the pooled cells refresh in place.
 */
using Common.Messenger;
using System.Collections.Generic;
using UnityEngine;

namespace Modules.UI
{
    public class UI_Spirit_Fight_BuffWnd : UIWndBase
    {
        //界面背景
        [SerializeField]
        private UITextureEx m_TexBg;
        //界面关闭按钮
        [SerializeField]
        private GameObject m_BtnClose;

        //item集合
        [SerializeField]
        private UIWrapContentHelper m_CellContent;
        /// <summary>
        /// Template that PrepareCell copies to build the cell pool; each copy must carry a
        /// UI_Cell_Spirit_Fight_Buff, since OnShowWnd fetches it by type.
        /// </summary>
        [SerializeField]
        private GameObject m_CellPrefab;

        public static void Create()
        {
            UIManager.ShowUISync(UIFlag.ui_spirit_new, UIFlag.ui_spirit_fight_buff);
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_spirit_fight_buff;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_BtnClose).onClick = delegate (GameObject go) { Close(); };
            // The wrap helper calls back here whenever a pooled cell needs data for a row.
            m_CellContent.onInitItem = OnInitializeItem;
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger.AddListener("Str_UseSpriteItemRes", OnUseSpriteItemRes);
        }


        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger.RemoveListener("Str_UseSpriteItemRes", OnUseSpriteItemRes);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            m_TexBg.SetMainTexture("CommonTex/", "panel_bg_new", true, false, false);
            m_ListItems = Config_t_spirit_medicament.Singleton.GetAllList();
            // The pool is built only on the first show; later shows reuse m_ListCell, which must
            // stay aligned index-for-index with the helper's cells.
            if (!m_CellContent.WasInitPrefab)
            {
                m_ListCell.Clear();
                var items = m_CellContent.PrepareCell(this.m_CellPrefab);
                for (int i = 0, size = items.Count; i < size; i++)
                {
                    items[i].SetActive(false);
                    var cell = items[i].GetComponent<UI_Cell_Spirit_Fight_Buff>();
                    this.m_ListCell.Add(cell);
                }
            }
            // The row count is re-applied on every show because the config list is reloaded each
            // time.
            this.m_CellContent.SetItemRange(m_ListItems.Count);
            this.m_CellContent.ResetPanelAndClildPos();
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }

        private List<UI_Cell_Spirit_Fight_Buff> m_ListCell = new List<UI_Cell_Spirit_Fight_Buff>();
        private List<Item_t_spirit_medicament> m_ListItems = new List<Item_t_spirit_medicament>();

        void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // minIndex is the data row and wrapIndex the pooled cell; with 5 items, a cell asked
            // for row 5 or higher is hidden instead of bound.
            if (minIndex >= m_ListItems.Count)
            {
                m_ListCell[wrapIndex].Hide();
                return;
            }
            m_ListCell[wrapIndex].SetInfo(m_ListItems[minIndex]);
        }

        private void OnUseSpriteItemRes()
        {
            // Cells are refreshed without rebinding, and pool slots whose index is not below the
            // item count are skipped.
            for (int i = 0, size = m_ListCell.Count; i < size; i++)
            {
                if (i < m_ListItems.Count)
                {
                    m_ListCell[i].RefreshInfo();
                }
            }
        }
    }
}
