/*
 * Hosts the tile-matching game: it owns a `LianLianKanController` and one cell view per controller
 * cell, and it handles both views' clicks and the controller's reset signal. Clicked cells are
 * queued; when two are selected, the controller tests the pair. A match animates both cells away,
 * draws the path and may finish the game. A failed match deselects the older cell. After every
 * shuffle, `OnResetPos` rebuilds all views from the cell data and clears the selection.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace Modules.UI
{
    public class UI_LianLianKanWnd : UI_AutoSortDepthWnd, UI_LianLianKanCell.IHandler, LianLianKanController.IHandler
    {
        [SerializeField] private GameObject m_btnClose;
        [SerializeField] private UI_LianLianKanCell m_cell;
        [SerializeField] private Transform m_parentOfCell;
        [SerializeField] private UI_LianLianKanLine m_line;

        private Queue<UI_LianLianKanCell> m_selectedCells = new Queue<UI_LianLianKanCell>();
        /// <summary>
        /// Inner board size; the controller adds the hidden border ring.
        /// </summary>
        public static int RowCount = 8;

        private LianLianKanController m_controller;
        private UI_LianLianKanCell[] m_uiCells;

        public static void Create()
        {
            UIManager.ShowUISync(UIFlag.ui_entertainment_war, UIFlag.ui_lianliankan);
        }

        protected override UIFlag UIFlag
        {
            get { return UIFlag.ui_lianliankan; }
        }

        protected override void Awake()
        {
            base.Awake();

            UIEventListener.Get(m_btnClose).onClick = OnClickClose;

            m_controller = new LianLianKanController(RowCount, this);
            // `m_uiCells[i]` is always bound to `m_controller.Cells[i]`.
            m_uiCells = new UI_LianLianKanCell[m_controller.Cells.Count];
            m_cell.Show = false; //隐藏模板

            //目的是要让位置正确，让11与99完整显示，但没有其他图标超出屏幕
            float dis = (m_controller.RowCount / 2f - 0.5f) * m_cell.Width;  //0.5是因为round的时候被当做1遍了
            // With RowCount 8 the controller has 10 cells per side, so dis is 4.5 cell widths,
            // which centres cells spanning 0 to 9 widths on the parent's origin.
            m_parentOfCell.localPosition = new Vector3(-dis, -dis);

            for (int i = 0; i < m_uiCells.Length; i++)
            {
                var newCell = m_cell.Instantiate<UI_LianLianKanCell>(m_parentOfCell);
                newCell.Init(m_controller.Cells[i], this);
                m_uiCells[i] = newCell;
            }
        }

        private void OnClickClose(GameObject go)
        {
            Close();
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // `ResetPos` shuffles, and the views get their positions only through the `OnResetPos`
            // callback.
            ResetWnd();
        }

        private void ResetWnd()
        {
            m_controller.ResetPos();
        }

        private void OnGameFinished()
        {
            UIMessageMgr.ShowMessageBoxOnlyOK("成功完成！", Close);
        }

        void UI_LianLianKanCell.IHandler.OnClick(UI_LianLianKanCell self)
        {
            // Clicking an already selected cell does nothing.
            if (m_selectedCells.Contains(self))
            {
                return;
            }

            self.Selected = true;
            m_selectedCells.Enqueue(self);

            // The queue never holds more than two cells, because both branches below bring it back
            // down.
            if (m_selectedCells.Count >= 2)
            {
                var selected = m_selectedCells.ToArray();

                if (m_controller.TryDrawLine(selected[0].Data, selected[1].Data, out var brokenCells))
                {
                    selected[0].AnimHide();
                    selected[1].AnimHide();
                    // Clears the selection before the path is drawn.
                    m_selectedCells.Clear();
                    DrawLine(selected[0], selected[1], brokenCells);
                    if (m_controller.GameFinished)
                    {
                        OnGameFinished();
                    }
                }
                else
                {
                    // Drops the older selection, so the newest cell stays selected and pairs with
                    // the next click.
                    var dequeue = m_selectedCells.Dequeue();
                    dequeue.Selected = false;
                }
            }
        }

        /// <summary>
        /// Path points run from start through the turning cells to the end, using each view's local
        /// position.
        /// </summary>
        private void DrawLine(UI_LianLianKanCell start, UI_LianLianKanCell end, List<LianLianKanCell> brokenCells)
        {
            var points = new List<Vector3>();
            points.Add(start.transform.localPosition);
            for (int i = 0; i < brokenCells.Count; i++)
            {
                // Finds the view for a turning cell by comparing data references.
                var cell = Array.Find(m_uiCells, c => c.Data == brokenCells[i]);
                points.Add(cell.transform.localPosition);
            }
            points.Add(end.transform.localPosition);

            m_line.DrawLine(points);
        }

        /// <summary>
        /// Refreshes every view from its cell data, including the border and hidden cells, and
        /// clears any pending selection.
        /// </summary>
        void LianLianKanController.IHandler.OnResetPos()
        {
            for (int i = 0; i < m_uiCells.Length; i++)
            {
                m_uiCells[i].Reset();
            }

            m_selectedCells.Clear();
        }
    }
}
