/*
 * Abstract base for a group of nine cells identified by ID, with the cells supplied by each
 * subclass through Cells. Its methods scan those cells for solving patterns and report a match
 * through ref parameters. Those parameters are written only when a method returns true.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrevel
{
	public abstract class Unit
    {
        public Unit(int id)
        {
            ID = id;
        }

        public int ID
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns the lowest candidate, scanning 0 to 8, that appears in exactly one cell's list,
        /// together with that cell.
        /// </summary>
        public bool HasHiddenSingle(ref Cell HiddenSingle, ref int HiddenSingleCandidate)
        {
            for (int candidate = 0; candidate < 9; candidate++)
            {
                var cells = Cells.Where(c => c.Candidates.Contains(candidate)).ToList();
                if (cells.Count != 1) continue;

                HiddenSingle = cells.First();
                HiddenSingleCandidate = candidate;

                return true;
            }

            return false;
        }

		public bool HasNakedCollection(int Depth, ref List<Cell> NakedCells, ref List<int> NakedCellCandidates)
		{
			if (Cells.Count(c => !c.IsSet) <= Depth) return false;

			var candidateCells = Cells.Where(c => c.CandidateCount == Depth).ToList();
			if (candidateCells.Count == 0) return false;

			var nakedCells = new List<Cell>();
			foreach (var candidateCell in candidateCells)
			{
                nakedCells.Clear();
                nakedCells.Add(candidateCell);

                // Partner cells have 2 to Depth candidates, all within the seed's. With Depth 2, a
                // seed holding {2,7} plus one other cell holding {2,7} makes exactly two cells, a
                // naked pair with candidates 2 and 7.
                for (var cell = 0; cell < 9; cell++)
                {
                    if (Cells[cell].CandidateCount > Depth || Cells[cell].CandidateCount < 2) continue;
                    if (Cells[cell].CellID == candidateCell.CellID) continue;

                    // Entries of -1 are filtered out, so only real candidates are compared.
                    var candidates = Cells[cell].Candidates.Where(c => c > -1).ToList();
                    if (candidates.Count(c => candidateCell.Candidates.Contains(c)) == candidates.Count) nakedCells.Add(Cells[cell]);
                }

                if (nakedCells.Count != Depth) continue;

                NakedCells = nakedCells;
                NakedCellCandidates = nakedCells.First().Candidates.Where(c => c > -1).ToList();

                return true;
            }

			return false;
		}

		public bool HasHiddenCollection(int Depth, ref List<Cell> HiddenCells, ref List<int> HiddenCellCandidates)
		{
            if (Cells.Count(c => !c.IsSet) <= Depth) return false;
						
            // Maps each candidate to the cells that hold it, keeping only candidates found in 2 to
            // Depth cells.
            var candidateCells = new Dictionary<int, List<Cell>>();
            for (var candidate = 0; candidate < 9; candidate++)
            {
                var cells = Cells.Where(c => c.Candidates.Contains(candidate)).ToList();
                if (cells.Count >= 2 && cells.Count <= Depth) candidateCells.Add(candidate, cells);
            }

			if (candidateCells.Count < Depth) return false;
			
			foreach (var candidateCell in candidateCells)
			{
                // Groups the entries whose overlap with the current one equals the product of
                // their sizes divided by Depth. With Depth 2, candidates 3 and 6 both held only in
                // cells X and Y overlap by 2, which equals 2*2/2, so both join. That gives two
                // numbers over two distinct cells, a hidden pair.
                var hiddenPair = candidateCells.Where(cc => cc.Value.Count(cell => candidateCell.Value.Contains(cell)) == 
                                                                            ((candidateCell.Value.Count * cc.Value.Count) / Depth)).ToArray();
                var candidateNumbers = hiddenPair.Select(c => c.Key).ToList();
                var candidateCoordinates = hiddenPair.SelectMany(c => c.Value).Distinct().ToList();

                if (candidateNumbers.Count != Depth || candidateCoordinates.Count != Depth) continue;

                HiddenCells = candidateCoordinates;
                HiddenCellCandidates = candidateNumbers;

                return true;
            }

            return false;
        }

		public bool IsSolved
        {
            get
            {                
                // Filled means CellValue above -1; whether the values are correct is not checked.
                return Cells.All(c => c.CellValue > -1);
            }
        }

        public abstract Cell[] Cells { get; }
    }
}
