/*
 * Static store for the 9x9 board: one array of 81 cells and arrays of nine rows, columns and
 * boxes. Each object is created on first access and shared by every unit that contains it. Reset
 * replaces all the arrays and rebuilds the cells before the units, so new units point at the new
 * cells. The remaining members read the board as counts and digit strings, or strip candidates
 * from a unit's cells.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Renrevel
{
	public static class Grid
	{
        /// <summary>
        /// Units built before a Reset keep references to the old cells, so callers holding an old
        /// Row, Column or Box must fetch it again.
        /// </summary>
        public static void Reset()
        {
            _rows = new Row[9];
            _columns = new Column[9];
            _boxes = new Box[9];
            _cells = new Cell[81];

            for (var cellID = 0; cellID < 81; cellID++)
                CellAt(cellID);

            for (var unitID = 0; unitID < 9; unitID++)
            {
                RowAt(unitID);
                ColumnAt(unitID);
                BoxAt(unitID);
            }
        }

		public static Row RowAt(int r)
		{
            _rows[r] = _rows[r] ?? new Row(r);
            return _rows[r];
        }

		public static Column ColumnAt(int c)
		{
            _columns[c] = _columns[c] ?? new Column(c);
			return _columns[c];
        }

		public static Box BoxAt(int b)
		{
            _boxes[b] = _boxes[b] ?? new Box(b);
			return _boxes[b];
        }

		public static Cell CellAt(int r, int c)
		{
			// Calculate the cell index
			var n = (r * 9) + c;

			// Row-major index: r = 2 and c = 5 give 23.
			return CellAt(n);
        }

        public static Cell CellAt(int n)
        {
            // The null check makes creation lazy, so every later call for index n returns the same
            // Cell.
            if (_cells[n] == null)
            {
                _cells[n] = new Cell(n);
            }
            return _cells[n];
        }

        // Candidate related functions
        public static void RemoveCandidateFromUnit(Unit unit, int candidate, List<Cell> excludedCells = null)
        {
			// Candidates are zero-based, 0 to 8; any other value is ignored without error.
			if (candidate < 0 || candidate > 8) return;
			
			// Null means no exclusions; cells that are already set are skipped as well.
			excludedCells = excludedCells ?? new List<Cell>();
			foreach(var cell in unit.Cells)
			{
				if (cell.IsSet || excludedCells.Contains(cell)) continue;
				cell.RemoveCellCandidate(candidate);
			}
        }

		public static void RemoveCandidatesFromUnit(Unit unit, List<int> candidates, List<Cell> excludedCells = null)
		{
			foreach (var candidate in candidates)
				RemoveCandidateFromUnit(unit, candidate, excludedCells);
        }

		public static string GridState
        {
            get
            {
                var gridState = new StringBuilder();
                // Appends one CandidateCount per cell in index order, so all 81 cells must already
                // exist, as Reset ensures.
                for (var cellIndex = 0; cellIndex < _cells.Length; cellIndex++)
                    gridState.Append(_cells[cellIndex].CandidateCount.ToString());
                return gridState.ToString();
            }
        }

		// Solution checking
		public static int UnitsSolved
		{
            get
            {
                // Counts fully filled rows, columns and boxes, at most 27 in all; any value above
                // -1 counts as filled, right or wrong.
                var count = Rows.Count(r => r.Cells.All(c => c.CellValue > -1));
                count += Columns.Count(r => r.Cells.All(c => c.CellValue > -1));
                count += Boxes.Count(r => r.Cells.All(c => c.CellValue > -1));

                return count;
            }
        }

		public static int CellsSolved
		{
            get
            {
                // Only mutable cells count, so given cells never add to the total.
                return Cells.Count(c =>  c.CellValue > -1 && c.IsMutable == true);
            }
        }

		public static string CellsAsString
		{
            get
            {
                // Values shift up by one: -1 for an empty cell becomes "0", and value 4 becomes
                // "5".
                return string.Join(string.Empty, Cells.Select(c => (c.CellValue + 1).ToString()).ToArray());
            }
        }

		public static string SolutionAsString
		{
            get
            {
                return string.Join(string.Empty, Cells.Select(c => (c.CellSolution + 1).ToString()).ToArray());
            }
        }

		public static string CandidatesAsString
		{
			get
			{
                // Each cell's candidates shift up by one and join without separators, and commas
                // separate the cells; for example, candidates 0, 3 and 8 give "149".
                return string.Join(",", Cells.Select(c => string.Join(string.Empty, Array.ConvertAll(c.Candidates, (i => (i + 1).ToString())))).ToArray());
			}
		}

        public static string UserCandidatesAsString
        {
            get
            {
                return string.Join(",", Cells.Select(c => string.Join(string.Empty, Array.ConvertAll(c.UserCandidates, (i => (i + 1).ToString())))).ToArray());
            }
        }

        private static Row[] _rows = new Row[9];
        private static Column[] _columns = new Column[9];
        private static Box[] _boxes = new Box[9];
        private static Cell[] _cells = new Cell[81];

        /// <summary>
        /// These return the live arrays, not copies, so changes made by callers affect the grid.
        /// </summary>
        public static Row[] Rows { get { return _rows; } }
        public static Column[] Columns { get { return _columns; } }
        public static Box[] Boxes { get { return _boxes; } }
        public static Cell[] Cells { get { return _cells; } }
    }
}
