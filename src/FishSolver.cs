using System.Linq;
using UnityEngine;

namespace Renrevel
{
    /// <summary>
    /// Strategy for eliminating candidates from given units.  If x rows contain candidate "c" in only x cells, they must
    /// exist in an x-by-x matrix within those rows.  Similarly, if columns behave like this, they must also exist in the
    /// same matrix within those same columns.  Here, we eliminate candidates from the rest of the row, exempting the
    /// matrix defined already.
    /// </summary>
    public abstract class FishSolver : Solver
    {
        /// <summary>
        /// How many cells must form the matrix of the strategy to be effective.
        /// </summary>
        protected abstract int Depth { get; }
	
        public FishSolver(Solver s = null) : base(s) {}

        protected sealed override void Solve()
        {
            for (int candidate = 0; candidate < 9; candidate++)
            {
                var columns = Grid.Cells.Where(cell => cell.Candidates[candidate] > INVALID)
                    .GroupBy(cell => cell.ColumnID).Where(g => g.Count() > 1 && g.Count() <= Depth).Select(g => g.ToList()).ToList();

                if (columns.Count < Depth) continue;

                foreach (var cellsInCol in columns)
                {
                    var rids = cellsInCol.Select(cell => cell.RowID).Distinct().ToList();
                    var rows = columns.Where(cells => cells.Count(cell => cells != cellsInCol && rids.Any(rid => rid == cell.RowID)) >= (cells.Count * cellsInCol.Count() / Depth)).ToList();
                    rows.Add(cellsInCol);

                    if (rows.Count == Depth)
                    {
                        var secondPass = rows.SelectMany(g => g).GroupBy(c => c.RowID).ToList();

                        if (secondPass.Count != Depth) continue;
				
                        var cannonizable = secondPass.Any(ra => ra.First().Row.Cells.Count(c => c.Candidates[candidate] > INVALID) > ra.ToList().Count);
				
                        if (!cannonizable) continue;
				
                        foreach (var matrix in secondPass)
                            Grid.RemoveCandidateFromUnit(matrix.First().Row, candidate, matrix.ToList());
                        return;
                    }
                }

                var rows2 = Grid.Cells.Where(cell => cell.Candidates[candidate] > INVALID)
                    .GroupBy(cell => cell.RowID).Where(g => g.Count() > 1 && g.Count() <= Depth).Select(g => g.ToList()).ToList();

                if (rows2.Count < Depth) continue;
				
                foreach (var cellsInRow in rows2)
                {
                    var cids = cellsInRow.Select(cell => cell.ColumnID).Distinct().ToList();
                    var cols = rows2.Where(cells => cells.Count(cell => cells != cellsInRow && cids.Any(cid => cid == cell.ColumnID)) >= (cells.Count * cellsInRow.Count() / Depth)).ToList();
                    cols.Add(cellsInRow);

                    if (cols.Count != Depth) continue;
					
                    var secondPass = cols.SelectMany(g => g).GroupBy(c => c.ColumnID).ToList();
				
                    if (secondPass.Count != Depth) continue;
					
                    var cannonizable = secondPass.Any(ca => ca.First().Column.Cells.Count(c => c.Candidates[candidate] > INVALID) > ca.ToList().Count);
					
                    if (!cannonizable) continue;
					
                    foreach (var matrix in secondPass)
                        Grid.RemoveCandidateFromUnit(matrix.First().Column, candidate, matrix.ToList());
                    return;
                }
            }
        }
    }
}
