/*
 * One of the 81 board cells: value, solution, candidates and the player's candidate marks.
 */
using System.Linq;
using UnityEngine;

namespace Renrevel
{
    public class Cell
    {
        /// <summary>
        /// Holds digits eliminated through RemoveCellCandidate; Candidates keeps them hidden even
        /// when no peer holds that digit.
        /// </summary>
        private readonly bool[] _removedCandidates = new bool[9];
        /// <summary>
        /// Holds the player's marks by digit 0–8: a slot holds its digit when marked and -1 when
        /// not.
        /// </summary>
        private readonly int[] _userCandidates = { -1, -1, -1, -1, -1, -1, -1, -1, -1 };

        public Cell(int id)
        {
            CellID = id;
            // -1 means empty. Values are digits 0–8, because Candidates uses CellValue as an index
            // into a nine-slot array.
            CellValue = -1;
            CellSolution = -1;
            IsMutable = true;
        }

        public int CellID { get; private set; }
        public int RowID { get { return CellID / 9; } }
        public int ColumnID { get { return CellID % 9; } }
        /// <summary>
        /// For cell 40: row 4, column 4, so the box is (4 / 3) * 3 + 4 / 3 = 4.
        /// </summary>
        public int BoxID { get { return (RowID / 3) * 3 + ColumnID / 3; } }
        public Row Row { get { return Grid.RowAt(RowID); } }
        public Column Column { get { return Grid.ColumnAt(ColumnID); } }
        public Box Box { get { return Grid.BoxAt(BoxID); } }

        public int CellValue { get; private set; }
        public int CellSolution { get; private set; }
        public bool IsMutable { get; private set; }
        public bool IsSet { get { return CellValue > -1; } }
        public int[] UserCandidates { get { return _userCandidates; } }

        public int[] Candidates
        {
            get
            {
                var candidates = new int[9];
                for (var n = 0; n < 9; n++)
                {
                    // Each digit n starts in its own slot, or as -1 when the cell is set or n was
                    // removed.
                    candidates[n] = IsSet || _removedCandidates[n] ? -1 : n;
                }
                // A set cell has no candidates, so the scan of its peers is skipped.
                if (IsSet) return candidates;

                // Clears every digit already placed in the cell's row, column or box. The cell
                // itself appears in all three, but it is unset at this point, so it clears
                // nothing.
                foreach (var unit in new Unit[] { Row, Column, Box })
                {
                    foreach (var cell in unit.Cells)
                    {
                        if (cell.IsSet) candidates[cell.CellValue] = -1;
                    }
                }
                return candidates;
            }
        }

        /// <summary>
        /// Counts the slots that survive elimination, so a set cell gives 0.
        /// </summary>
        public int CandidateCount { get { return Candidates.Count(c => c > -1); } }

        public void SetCellMutablity(bool isMutable)
        {
            IsMutable = isMutable;
        }

        public void SetCellSolution(int solution)
        {
            CellSolution = solution;
        }

        public void SetCellValue(int value, bool isInvokedByUser)
        {
            CellValue = value;
            // Listeners are notified on every call, even when the value does not change; the flag
            // tells them whether the player caused it.
            EventManager.Invoke(new Events.CellValueChangedEvent { Cell = this, IsInvokedByUser = isInvokedByUser });
        }

        public void SetCellUserCandidate(int candidate, int value, bool isInvokedByUser)
        {
            _userCandidates[candidate] = value;
            EventManager.Invoke(new Events.CellUserCandidateChangedEvent { Cell = this, IsInvokedByUser = isInvokedByUser });
        }

        public void RemoveCellCandidate(int candidate)
        {
            _removedCandidates[candidate] = true;
        }

        public Vector2 CalculatePositionForCell(bool centered, int boardSize)
        {
            var size = boardSize / 9f;
            var x = (ColumnID + 0.5f) * size;
            var y = (RowID + 0.5f) * size;
            // Returns the cell's centre with y negated, since rows grow downward. With boardSize
            // 900 and cell 2, x is 250 and y is 50, giving (-200, 400) when centered or (250, -50)
            // from the top-left.
            return centered ? new Vector2(x - boardSize / 2f, boardSize / 2f - y) : new Vector2(x, -y);
        }
    }
}
