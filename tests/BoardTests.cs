// Rules of the board model: candidates, boxes, commands and each solver family.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Renrevel.Tests
{
    public sealed class BoardTests : IDisposable
    {
        public BoardTests()
        {
            StandIn.Reset();
            Grid.Reset();
            new GameObject("Commands").AddComponent<CommandManager>();
        }

        public void Dispose()
        {
            StandIn.Reset();
        }

        /// <summary>
        /// Entries of -1 or below are dropped, leaving the digits 0 to 8 still possible in the
        /// cell.
        /// </summary>
        private static int[] Candidates(int cell)
        {
            return Grid.CellAt(cell).Candidates.Where(c => c > -1).ToArray();
        }

        /// <summary>
        /// This removes each digit 0 to 8 that is not listed, so Keep(40, 6) leaves 6 as cell 40's
        /// only candidate.
        /// </summary>
        private static void Keep(int cell, params int[] candidates)
        {
            for (int n = 0; n < 9; n++)
            {
                if (!candidates.Contains(n))
                {
                    Grid.CellAt(cell).RemoveCellCandidate(n);
                }
            }
        }

        private static void Remove(int candidate, params int[] cells)
        {
            foreach (int cell in cells)
            {
                Grid.CellAt(cell).RemoveCellCandidate(candidate);
            }
        }

        [Fact]
        public void CandidatesFollowPeerValuesAsTheyAreSetAndCleared()
        {
            // Cells run row by row from 0 to 80: 8, 72 and 20 share row, column and box with cell
            // 0, while 40 shares none.
            Grid.CellAt(0).SetCellValue(3, false);

            Assert.All(new[] { 8, 72, 20 }, peer => Assert.DoesNotContain(3, Candidates(peer)));
            Assert.Contains(3, Candidates(40));
            Assert.Equal(8, Grid.CellAt(1).CandidateCount);
            Assert.Equal(0, Grid.CellAt(0).CandidateCount);

            // Setting -1 clears the value, giving 3 back to the peers and all nine candidates back
            // to cell 0.
            Grid.CellAt(0).SetCellValue(-1, false);

            Assert.Equal(9, Grid.CellAt(8).CandidateCount);
            Assert.Equal(9, Grid.CellAt(0).CandidateCount);
        }

        [Fact]
        public void CommandManagerUndoesAndRedoesCommands()
        {
            int redraws = 0;
            Action<Events.RequestRedrawBoardEvent> counter = e => redraws++;
            EventManager.Subscribe(counter);
            Cell cell = Grid.CellAt(10);

            EventManager.Invoke(new Events.RequestExecuteCommandEvent { Command = new SetCellValueCommand(cell, 4) });
            EventManager.Invoke(new Events.RequestExecuteCommandEvent { Command = new SetCellUserCandidateCommand(Grid.CellAt(11), 2) });
            Assert.True(SingleInstance<CommandManager>.Instance.HasUndos);
            Assert.Equal(2, Grid.CellAt(11).UserCandidates[2]);

            EventManager.Invoke<Events.RequestUndoLastCommandEvent>();
            EventManager.Invoke<Events.RequestUndoLastCommandEvent>();
            Assert.Equal(-1, cell.CellValue);
            Assert.Equal(-1, Grid.CellAt(11).UserCandidates[2]);
            Assert.False(SingleInstance<CommandManager>.Instance.HasUndos);

            EventManager.Invoke<Events.RequestRedoLastCommandEvent>();
            Assert.Equal(4, cell.CellValue);
            // Two executes, two undos and one redo make five, one redraw each.
            Assert.Equal(5, redraws);
            EventManager.Unsubscribe(counter);
        }

        [Fact]
        public void RevealCandidatesUndoRestoresMarks()
        {
            var command = new SetAllCellUserCandidatesCommand();

            // The board starts with no user marks, so Undo must leave -1 in every slot.
            command.Execute();
            command.Undo();
            Assert.All(Grid.CellAt(1).UserCandidates, c => Assert.Equal(-1, c));
        }

        [Fact]
        public void NakedSolversSetSinglesAndClearPairsFromTheirUnits()
        {
            // Cells 0 and 1 hold only 0 and 1 within row 0 and box 0, so both digits leave 2 and 8
            // in the row and 9 and 20 in the box, while 27 is in neither unit.
            Keep(0, 0, 1);
            Keep(1, 0, 1);
            new NakedPairSolver().DoSolve(true);
            Assert.All(new[] { 2, 8, 9, 20 }, cell => Assert.Equal(new[] { 2, 3, 4, 5, 6, 7, 8 }, Candidates(cell)));
            Assert.Contains(0, Candidates(27));

            Keep(40, 6);
            new NakedSingleSolver().DoSolve(true);
            Assert.Equal(6, Grid.CellAt(40).CellValue);
        }

        [Fact]
        public void HiddenSolversSetSinglesAndNarrowPairs()
        {
            // Row 0 can now place 0 and 1 only in cells 0 and 1, so the other digits of those two
            // cells go.
            Remove(0, 2, 3, 4, 5, 6, 7, 8);
            Remove(1, 2, 3, 4, 5, 6, 7, 8);
            new HiddenPairSolver().DoSolve(true);
            Assert.Equal(new[] { 0, 1 }, Candidates(0));
            Assert.Equal(new[] { 0, 1 }, Candidates(1));

            // Cell 40 is left as row 4's only place for 5.
            Remove(5, 36, 37, 38, 39, 41, 42, 43, 44);
            new HiddenSingleSolver().DoSolve(true);
            Assert.Equal(5, Grid.CellAt(40).CellValue);
        }

        [Fact]
        public void PointingPairAndBoxLineRemoveLockedCandidates()
        {
            // In box 0, 0 now lies only in row 0, so it leaves the row's other cells, such as 3.
            Remove(0, 9, 10, 11, 18, 19, 20);
            new PointingPairTripleSolver().DoSolve(true);
            Assert.DoesNotContain(0, Candidates(3));
            Assert.Contains(0, Candidates(0));

            // In row 6, 4 now lies only in box 6 (columns 0 to 2), so it leaves that box's other
            // cells, such as 63, while 54 keeps it.
            Remove(4, 57, 58, 59, 60, 61, 62);
            new BoxLineSolver().DoSolve(true);
            Assert.DoesNotContain(4, Candidates(63));
            Assert.Contains(4, Candidates(54));
        }

        [Fact]
        public void XWingRemovesTheCandidateFromBothRowsOutsideTheMatrix()
        {
            // Columns 0 and 4 keep 0 only in rows 0 and 4 (cells 0, 4, 36 and 40), so it goes from
            // those rows' other cells, such as 1 and 37, while 10 is in neither row.
            Remove(0, 9, 18, 27, 45, 54, 63, 72, 13, 22, 31, 49, 58, 67, 76);
            new XWingSolver().DoSolve(true);

            Assert.DoesNotContain(0, Candidates(1));
            Assert.DoesNotContain(0, Candidates(37));
            Assert.Contains(0, Candidates(0));
            Assert.Contains(0, Candidates(10));
        }
    }
}
