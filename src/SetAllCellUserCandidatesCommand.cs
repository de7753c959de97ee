/*
 * Reveal-candidates help: every open cell's marks become its candidates; undo restores the marks.
 */
using System.Collections.Generic;

namespace Renrevel
{
    public class SetAllCellUserCandidatesCommand : Command
    {
        private readonly Dictionary<Cell, int[]> _oldCandidates = new Dictionary<Cell, int[]>();

        public override void Execute()
        {
            // The record is cleared first, so a redo after an undo captures the marks as they are
            // at that moment.
            _oldCandidates.Clear();
            foreach (var cell in Grid.Cells)
            {
                // Set cells keep their marks and are not recorded, so Undo leaves them alone.
                if (cell.IsSet) continue;
                _oldCandidates[cell] = (int[])cell.UserCandidates.Clone();
                // Candidates uses the same layout as the marks, digit n or -1, so it copies across
                // slot for slot.
                SetUserCandidates(cell, cell.Candidates);
            }
        }

        public override void Undo()
        {
            foreach (var entry in _oldCandidates)
            {
                SetUserCandidates(entry.Key, entry.Value);
            }
        }

        private static void SetUserCandidates(Cell cell, int[] candidates)
        {
            for (var n = 0; n < 9; n++)
            {
                // Each slot raises its own change event, so one cell produces nine events.
                cell.SetCellUserCandidate(n, candidates[n], true);
            }
        }
    }
}
