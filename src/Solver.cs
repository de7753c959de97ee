using UnityEngine;

namespace Renrevel
{
	public abstract class Solver
	{
		private Solver _nextSolver;
		
		protected const int INVALID = -1;
		
		/// <summary>
		/// Pretty name for UI representations.
		/// </summary>
		protected abstract string Name { get; }
		
		/// <summary>
		/// Main solver method called internally.
		/// </summary>
		protected abstract void Solve();
		
		protected Solver(Solver s = null)
		{
			_nextSolver = s;
		}
		
		/// <summary>
		/// Primary method to solve the Sudoku puzzle.
		/// </summary>
		public void DoSolve(bool step = false)
		{
			var solver = this;
			while (solver != null)
			{
				var state = Grid.GridState;
				solver.Solve();

				if (state != Grid.GridState)
				{
					if (step) return;
					Debug.Log($"<color=green>{solver.Name} succeeded. Downgrading.</color>");
					solver = this;
					continue;
				}
				
				Debug.Log($"<color=red>{solver.Name} failed. Upgrading.</color>");				
				solver = solver._nextSolver;
			}
		}
	}
}
