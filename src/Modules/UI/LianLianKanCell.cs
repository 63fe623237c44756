/*
 * Holds one board cell: its icon, its linear position and whether it is showing. The cell turns
 * its position into a column and a row using the controller's RowCount.
 */
using System;
using UnityEngine;

namespace Modules.UI
{
    public class LianLianKanCell
    {
        private LianLianKanController m_controller;
        private int m_icon;
        private int m_position;
        private bool m_showing;

        public int Icon
        {
            get { return this.m_icon; }
            set { this.m_icon = value; }
        }

        public bool Showing
        {
            get { return this.m_showing; }
            set { this.m_showing = value; }
        }

        public int Position
        {
            get { return this.m_position; }
            set { this.m_position = value; }
        }

        public int X
        {
            // Column from the linear position. For example, with RowCount 8, position 19 gives X
            // 3.
            get { return m_position % m_controller.RowCount; }
        }

        public int Y
        {
            // Row from the linear position. For example, with RowCount 8, position 19 gives Y 2.
            get { return m_position / m_controller.RowCount; }
        }

        public LianLianKanCell(LianLianKanController controller)
        {
            // A cell needs its controller, because X and Y read RowCount through it.
            if (controller == null) { throw new ArgumentNullException("controller"); }
            this.m_controller = controller;
        }

        public override string ToString()
        {
            // Gives icon_position_showing, for example "4_19_True".
            return string.Format("{0}_{1}_{2}", m_icon, m_position, m_showing);
        }
    }
}
