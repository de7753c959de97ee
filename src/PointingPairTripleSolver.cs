/*
 * For each candidate and box, checks whether every box cell holding the candidate lies in one row
 * or column of that box. If that line holds the candidate outside the box too, the candidate is
 * removed from the rest of the line. The call returns after one such elimination.
 */
using System.Linq;

namespace Renrevel
{
	/// <summary>
	/// Eliminates candidates from a unit outside of a box which share only a row/column with every other cell of that candidate.
	/// </summary>
	public class PointingPairTripleSolver : Solver
	{
		public PointingPairTripleSolver(Solver s = null) : base(s) {}
		
		protected sealed override string Name => "Pointing Pair/Triple Solver";
		
		protected sealed override void Solve()
		{
            int candidate = 0;
            while (candidate < 9)
            {
                for (int index = 0; index < 9; index++)
                {
                    int count = Grid.BoxAt(index).Cells.Count(c => c.Candidates.Contains(candidate));

                    if (count < 2 || count > 3) continue; // Naked single and complex.

                    // index2 selects the box's local row and column, from 0 to 2.
                    for (int index2 = 0; index2 < 3; ++index2)
                    {
                        var cellsInRow = Grid.BoxAt(index).CellsInRow(index2);
                        // For example, if a box holds the candidate in 2 cells that are both in
                        // its top row, and that grid row holds it in 4 cells, the 2 outside the
                        // box lose it.
                        if (cellsInRow.Count(c => c.Candidates.Contains(candidate)) == count && cellsInRow.First().Row.Cells.Count(c => c.Candidates.Contains(candidate)) > count)
                        {
                            Grid.RemoveCandidateFromUnit(cellsInRow.First().Row, candidate, cellsInRow.ToList());
                            return;
                        }

                        var cellsInCol = Grid.BoxAt(index).CellsInColumn(index2);
                        if (cellsInCol.Count(c => c.Candidates.Contains(candidate)) == count && cellsInCol.First().Column.Cells.Count(c => c.Candidates.Contains(candidate)) > count) 
                        {
                            Grid.RemoveCandidateFromUnit(cellsInCol.First().Column, candidate, cellsInCol.ToList());
                            return;
                        }
                    }
                }
                candidate++;
            }
		}
	}
}
