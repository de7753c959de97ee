using Renrevel.Events;

namespace Renrevel
{
	/// <summary>
	/// A hidden single is a unit has only a single non-resolved candidate remaining in its cells.
	/// </summary>
	public class HiddenSingleSolver : Solver
	{
		public HiddenSingleSolver(Solver s = null) : base(s) {}
		
		protected sealed override string Name => "Hidden Single Solver";
		
		protected sealed override void Solve()
		{
			Cell hiddenCell = null;
			int candidateValue = INVALID;
			
			for (var index = 0; index < 9; index++)
			{
                if (Grid.RowAt(index).HasHiddenSingle(ref hiddenCell, ref candidateValue)) break;
				if (Grid.ColumnAt(index).HasHiddenSingle(ref hiddenCell, ref candidateValue)) break;
				Grid.BoxAt(index).HasHiddenSingle(ref hiddenCell, ref candidateValue);
			}

			if (hiddenCell != null)
				EventManager.Invoke(new RequestExecuteCommandEvent{ Command = new SetCellValueCommand(hiddenCell, candidateValue)});
		}
	}
}
