/*
 * Runs the rules of a tile-matching board on a square grid of `rowCount + 2` cells per side, whose
 * outer ring is always hidden so that paths can run around the edge. Each cell has a flat position
 * `m_rowCount * y + x` and is looked up by its X and Y. `TryDrawLine` asks `IsMatch` whether two
 * cells with the same icon can be joined by a path of hidden cells with no turn, one turn or two
 * turns, and hides both on success. When showing cells remain but no pair can be joined,
 * `ResetPos` reshuffles the inner cells until a pair exists and then tells the handler, so views
 * refresh only after a shuffle.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Modules.UI
{
    public class LianLianKanController
    {
        /// <summary>
        /// Receives the signal that cell positions have changed and views must be rebuilt from the
        /// cell data.
        /// </summary>
        public interface IHandler
        {
            void OnResetPos();
        }

        private int m_rowCount;
        private List<LianLianKanCell> m_cells = new List<LianLianKanCell>();
        private IHandler m_handler;

        public int RowCount
        {
            get { return m_rowCount; }
        }

        public List<LianLianKanCell> Cells
        {
            get { return m_cells; }
        }

        /// <summary>
        /// True when no cell is showing; border cells are never showing, so only the inner cells
        /// decide this.
        /// </summary>
        public bool GameFinished
        {
            get
            {
                for (int i = 0; i < m_cells.Count; i++)
                {
                    var cell = m_cells[i];
                    if (cell.Showing)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Cells are added with x in the outer loop, so list index `x * m_rowCount + y` differs
        /// from position `m_rowCount * y + x`. Every inner cell in row y gets icon `y - 1`. With
        /// rowCount 8, the grid is 10 by 10, inner rows 1 to 8 carry icons 0 to 7, and each icon
        /// appears 8 times, an even count that can be fully paired.
        /// </summary>
        public LianLianKanController(int rowCount, IHandler handler)
        {
            this.m_rowCount = rowCount + 2; //+2是为了放置于左右放置透明的占位
            this.m_handler = handler;

            for (int x = 0; x < m_rowCount; x++)
            {
                for (int y = 0; y < m_rowCount; y++)
                {
                    int position = m_rowCount * y + x;
                    LianLianKanCell cell = new LianLianKanCell(this);
                    cell.Position = position;
                    // A cell shows only when neither coordinate lies on the border ring.
                    cell.Showing = (x != 0 && x != m_rowCount - 1) && (y != 0 && y != m_rowCount - 1);
                    cell.Icon = y - 1;

                    m_cells.Add(cell);
                }
            }
        }

        /// <summary>
        /// Shuffles all inner cells, showing or hidden, into random inner slots, and keeps reshuffling until at
        /// least one pair can be joined. This recursion has no depth limit.
        /// </summary>
        public void ResetPos()
        {
            // Collects every inner slot once, so the pool has exactly as many slots as there are
            // inner cells.
            List<int> positions = new List<int>();
            //从1开始，是为了排除顶底端四周的透明的占位
            for (int x = 1; x <= m_rowCount - 2; x++)
            {
                for (int y = 1; y <= m_rowCount - 2; y++)
                {
                    int position = m_rowCount * y + x;
                    positions.Add(position);
                }
            }

            for (int i = 0; i < m_cells.Count; i++)
            {
                var cell = m_cells[i];
                // Reads X and Y from the cell's current position, so border cells are skipped and
                // stay on the border across shuffles.
                if (cell.X > 0 && cell.X < m_rowCount - 1 && cell.Y > 0 && cell.Y < m_rowCount - 1)
                {
                    // Each inner cell draws a slot without replacement, so no two cells share a
                    // position. The number of inner cells equals the number of inner slots.
                    int index = Random.Range(0, positions.Count);
                    int position = positions[index];
                    positions.RemoveAt(index);
                    cell.Position = position;
                }
            }

            // Recurses until some showing pair can be joined, and calls the handler only once a
            // playable layout exists.
            if (!CanDrawAnyLine())
            {
                ResetPos();
            }
            else
            {
                m_handler.OnResetPos();
            }
        }

        /// <summary>
        /// Tests `start` against every other showing cell; `IsMatch` rejects pairs with different
        /// icons.
        /// </summary>
        private bool CanDrawAnyLine(LianLianKanCell start)
        {
            List<LianLianKanCell> brokenCells;
            for (int i = 0; i < m_cells.Count; i++)
            {
                var end = m_cells[i];
                if (end == start)
                {
                    continue;
                }

                if (!end.Showing)
                {
                    continue;
                }

                if (IsMatch(start, end, out brokenCells))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true as soon as any showing cell has a partner, so a board with no showing cells
        /// returns false.
        /// </summary>
        private bool CanDrawAnyLine()
        {
            for (int i = 0; i < m_cells.Count; i++)
            {
                var cell = m_cells[i];
                if (!cell.Showing)
                {
                    continue;
                }

                if (CanDrawAnyLine(cell))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// `brokenCells` holds the turning cells in path order from `first` to `second`: it is
        /// empty for a straight line and has one or two cells otherwise.
        /// </summary>
        public bool TryDrawLine(LianLianKanCell first, LianLianKanCell second, out List<LianLianKanCell> brokenCells)
        {
            var result = IsMatch(first, second, out brokenCells);
            if (result)
            {
                first.Showing = false;
                second.Showing = false;

                // After a match, the board is reshuffled only when cells remain and no pair is
                // left; `ResetPos` then triggers the handler to refresh the views.
                if (!GameFinished)
                {
                    if (!CanDrawAnyLine())
                    {
                        ResetPos();
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Linear search; returns null when no cell has those coordinates, though callers pass only
        /// coordinates inside the grid.
        /// </summary>
        private LianLianKanCell GetCellByPos(int x, int y)
        {
            for (int i = 0; i < m_cells.Count; i++)
            {
                LianLianKanCell cell = m_cells[i];
                if (cell.X == x && cell.Y == y)
                {
                    return cell;
                }
            }

            return null;
        }

        /// <summary>
        /// 是否可以连通
        /// </summary>
        /// <returns></returns>
        private bool MatchBroken0(LianLianKanCell first, LianLianKanCell second)
        {
            // Straight-line test: the two cells must share a column or a row. Only the cells
            // strictly between them are checked, so the endpoints' own visibility is ignored and
            // adjacent cells always pass. Example: (3,2) and (3,6) check y = 3, 4 and 5.
            if (first.X != second.X && first.Y != second.Y)
            {
                return false;
            }

            if (first.X == second.X)
            {
                int min = Mathf.Min(first.Y, second.Y) + 1;
                int max = Mathf.Max(first.Y, second.Y);
                for (int i = min; i < max; i++)
                {
                    var middle = GetCellByPos(first.X, i);
                    if (middle.Showing)
                    {
                        return false;
                    }
                }
            }
            else
            {
                int min = Mathf.Min(first.X, second.X) + 1;
                int max = Mathf.Max(first.X, second.X);
                for (int i = min; i < max; i++)
                {
                    var middle = GetCellByPos(i, first.Y);
                    if (middle.Showing)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// One-turn test through a corner cell, which must be hidden. Example: (2,3) and (5,6) try
        /// corner (2,6) and then (5,3). On failure, `brokenCell` still holds the last corner tried,
        /// so callers use it only when true is returned.
        /// </summary>
        private bool MatchBroken1(LianLianKanCell first, LianLianKanCell second, out LianLianKanCell brokenCell)
        {
            if (first.X == second.X || first.Y == second.Y)
            {
                brokenCell = null;
                return false;
            }

            // Corner in first's column and second's row.
            brokenCell = GetCellByPos(first.X, second.Y);
            if (!brokenCell.Showing)
            {
                if (MatchBroken0(first, brokenCell) && MatchBroken0(brokenCell, second))
                {
                    return true;
                }
            }

            // Corner in second's column and first's row.
            brokenCell = GetCellByPos(second.X, first.Y);
            if (!brokenCell.Showing)
            {
                if (MatchBroken0(first, brokenCell) && MatchBroken0(brokenCell, second))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Two-turn test: walks from `first` up, down, right and then left over hidden cells,
        /// stopping at the first showing cell, and tries a one-turn path from each step to
        /// `second`. The loops reach the hidden border ring, which lets paths run around the
        /// outside of the board.
        /// </summary>
        private bool MatchBroken2(LianLianKanCell first, LianLianKanCell second, ref List<LianLianKanCell> brokenCells)
        {
            LianLianKanCell brokenCell;

            //判断第一个以上连线
            for (int y = first.Y + 1; y < m_rowCount; y++)
            {
                var newFirst = GetCellByPos(first.X, y);
                if (newFirst.Showing)
                {
                    break;
                }

                if (MatchBroken1(newFirst, second, out brokenCell))
                {
                    // Adds the turn next to `first` before the corner next to `second`, keeping
                    // the turns in path order.
                    brokenCells.Add(newFirst);
                    brokenCells.Add(brokenCell);
                    return true;
                }
            }

            //判断第一个以下连线
            for (int y = first.Y - 1; y > -1; y--)
            {
                var newFirst = GetCellByPos(first.X, y);
                if (newFirst.Showing)
                {
                    break;
                }

                if (MatchBroken1(newFirst, second, out brokenCell))
                {
                    brokenCells.Add(newFirst);
                    brokenCells.Add(brokenCell);
                    return true;
                }
            }

            //判断第一个向右连线
            for (int x = first.X + 1; x < m_rowCount; x++)
            {
                var newFirst = GetCellByPos(x, first.Y);
                if (newFirst.Showing)
                {
                    break;
                }

                if (MatchBroken1(newFirst, second, out brokenCell))
                {
                    brokenCells.Add(newFirst);
                    brokenCells.Add(brokenCell);
                    return true;
                }
            }

            //判断第一个向左连线
            for (int x = first.X - 1; x > -1; x--)
            {
                var newFirst = GetCellByPos(x, first.Y);
                if (newFirst.Showing)
                {
                    break;
                }

                if (MatchBroken1(newFirst, second, out brokenCell))
                {
                    brokenCells.Add(newFirst);
                    brokenCells.Add(brokenCell);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 是否可以连通(包括两段线段)
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <param name="brokenCells"></param>
        /// <returns></returns>
        private bool IsMatch(LianLianKanCell first, LianLianKanCell second, out List<LianLianKanCell> brokenCells)
        {
            // A fresh list on every call, so a failed match leaves it empty.
            brokenCells = new List<LianLianKanCell>();

            if (first == second)
            {
                return false;
            }

            if (first.Icon != second.Icon)
            {
                return false;
            }

            // Paths are tried from fewest turns to most, so the returned path is the simplest one
            // found.
            if (MatchBroken0(first, second))
            {
                return true;
            }

            if (MatchBroken1(first, second, out var broken))
            {
                brokenCells.Add(broken);
                return true;
            }

            if (MatchBroken2(first, second, ref brokenCells))
            {
                return true;
            }

            return false;
        }
    }
}
