using System.Collections.Generic;
using System.Linq;

namespace Renrevel
{
	/// <summary>
	/// Strategy that identifies a collection of cells in a unit that are the only to containt a certain subset of all
	/// candidates.
	/// </summary>
	public abstract class HiddenSolver : Solver
	{
		/// <summary>
		/// How many cells must be found to contain a specific candidate exclusively for the strategy to be effective.
		/// </summary>
		protected abstract int Depth { get; }
		
		public HiddenSolver(Solver s = null) : base(s) {}
		
		protected sealed override void Solve()
		{		
			var Cells = new List<Cell>();
			var Candidates = new List<int>();
			
			for (var index = 0; index < 9; index++)
			{
				if (Grid.RowAt(index).HasHiddenCollection(Depth, ref Cells, ref Candidates)) break;
				if (Grid.ColumnAt(index).HasHiddenCollection(Depth, ref Cells, ref Candidates)) break;
				Grid.BoxAt(index).HasHiddenCollection(Depth, ref Cells, ref Candidates);
			}

			var firstCell = Cells.FirstOrDefault();
			
			if (firstCell == null) return;
			
			Candidates = Cells.SelectMany(c => c.Candidates).Distinct().Where(ca => ca > INVALID && !Candidates.Contains(ca)).ToList();

			if (Cells.All(cell => cell.RowID == firstCell.RowID))
			{
				Cells = firstCell.Row.Cells.Where(c => !Cells.Contains(c)).ToList();
				Grid.RemoveCandidatesFromUnit(firstCell.Row, Candidates, Cells);
			}
			else if (Cells.All(cell => cell.ColumnID == firstCell.ColumnID))
			{
				Cells = firstCell.Column.Cells.Where(c => !Cells.Contains(c)).ToList();
				Grid.RemoveCandidatesFromUnit(firstCell.Column, Candidates, Cells);
			}

			if (!Cells.All(cell => cell.BoxID == firstCell.BoxID)) return;
			
			Cells = firstCell.Box.Cells.Where(c => !Cells.Contains(c)).ToList();
			Grid.RemoveCandidatesFromUnit(firstCell.Box, Candidates, Cells);
		}
	}
}
