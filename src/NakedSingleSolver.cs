/*
 * Sets the first cell that has a single remaining candidate to that candidate, by sending a
 * command request through the event manager.
 */
using System.Linq;
using Renrevel.Events;

namespace Renrevel
{
	public class NakedSingleSolver : Solver
	{
		public NakedSingleSolver(Solver s = null) : base(s) {}
		
		protected sealed override string Name => "Naked Single Solver";
		
		protected sealed override void Solve()
		{
			foreach (var cell in Grid.Cells)
			{
				if (cell.CandidateCount != 1) continue;
				
				EventManager.Invoke(new RequestExecuteCommandEvent{ Command = new SetCellValueCommand(cell, cell.Candidates.First(c => c > INVALID))});
				// Only one cell is set on each call.
				break;
			}
		}
	}
}
