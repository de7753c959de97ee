/*
 * Applies one box-line elimination step for each Solve call. For each candidate 0 to 8 and each
 * line index, it checks whether every occurrence of the candidate in the row, and then in the
 * column, lies in a single box segment. If that box also holds the candidate elsewhere, it asks
 * Grid to remove the candidate from the box, passing along the segment's cells. The first
 * elimination it finds ends the call.
 */
using System.Linq;

namespace Renrevel
{
    public class BoxLineSolver : Solver
    {
        public BoxLineSolver(Solver s = null) : base(s) { }

        protected sealed override string Name
        {
            get
            {
                return "Box Line Solver";
            }
        }

        protected sealed override void Solve()
        {
            // for each candidate 
            for (int candidate = 0; candidate < 9; candidate++)
            {
                // for each row and column
                for (int line = 0; line < 9; line++)
                {
                    // get the count for candidate in the row
                    var count = Grid.RowAt(line).Cells.Count(c => c.Candidates.Contains(candidate));
                    // A line segment inside one box has three cells, so only a count of 2 or 3 can
                    // all sit in one segment.
                    if (count >= 2 && count <= 3)
                    {
                        for (int box = 0; box < 3; box++)
                        {
                            var boxCell = Grid.RowAt(line).CellsInBox(box);
                            // Equal counts mean no cell of the line outside this segment holds the
                            // candidate. Example: the candidate is in 3 row cells, all in box
                            // segment 1, so 3 == 3.
                            if (boxCell.Count(c => c.Candidates.Contains(candidate)) == count)
                            {
                                // Only when the box has more occurrences than the segment, for
                                // example 5 > 3, is there anything left to remove.
                                if (boxCell.First().Box.Cells.Count(c => c.Candidates.Contains(candidate)) > count)
                                {
                                    Grid.RemoveCandidateFromUnit(boxCell.First().Box, candidate, boxCell.ToList());
                                    // Returning after the first change means each call makes at
                                    // most one elimination.
                                    return;
                                }
                            }
                        }
                    }

                    // get the count for candidate in the column
                    count = Grid.ColumnAt(line).Cells.Count(c => c.Candidates.Contains(candidate));
                    // Same test for the column; the inverted guard skips to the next line index
                    // instead of nesting.
                    if (count < 2 || count > 3)
                    {
                        continue;
                    }

                    for (int box = 0; box < 3; box++)
                    {
                        var boxCell = Grid.ColumnAt(line).CellsInBox(box);
                        if (boxCell.Count(c => c.Candidates.Contains(candidate)) == count)
                        {
                            if (boxCell.First().Box.Cells.Count(c => c.Candidates.Contains(candidate)) > count)
                            {
                                Grid.RemoveCandidateFromUnit(boxCell.First().Box, candidate, boxCell.ToList());
                                return;
                            }
                        }
                    }
                }
            }
        }
    }
}
