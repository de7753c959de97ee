/*
 * Looks through rows, then columns, then boxes for a naked collection of Depth cells. It removes
 * the collection's candidates from the other cells of every unit that all of those cells share.
 */
using System.Collections.Generic;
using System.Linq;

namespace Renrevel
{
	public abstract class NakedSolver : Solver
	{
		/// <summary>
		/// How many cells must be found to contain only a certain subset of all candidates for the strategy to be
		/// effective.
		/// </summary>
		protected abstract int Depth { get; }

		public NakedSolver(Solver s = null) : base(s) {}

		protected sealed override void Solve()
		{			
			var Cells = new List<Cell>();
			var Candidates = new List<int>();
			
			for (var index = 0; index < 9; index++)
			{
				if (Grid.RowAt(index).HasNakedCollection(Depth, ref Cells, ref Candidates)) break;
				if (Grid.ColumnAt(index).HasNakedCollection(Depth, ref Cells, ref Candidates)) break;
				Grid.BoxAt(index).HasNakedCollection(Depth, ref Cells, ref Candidates);
			}

			var firstCell = Cells.FirstOrDefault();
			
			// With no collection found the grid is unchanged, and DoSolve treats that as the
			// solver failing.
			if (firstCell == null) return;

			// A group of two or more cells can't share both a row and a column, hence the else-if.
			// A shared box is checked separately, so a pair lying in both a row and a box clears
			// both units.
			if (Cells.All(cell => cell.RowID == firstCell.RowID))
				Grid.RemoveCandidatesFromUnit(firstCell.Row, Candidates, Cells);
			else if (Cells.All(cell => cell.ColumnID == firstCell.ColumnID))
				Grid.RemoveCandidatesFromUnit(firstCell.Column, Candidates, Cells);

			if (Cells.All(cell => cell.BoxID == firstCell.BoxID))
				Grid.RemoveCandidatesFromUnit(firstCell.Box, Candidates, Cells);
		}
	}
}
