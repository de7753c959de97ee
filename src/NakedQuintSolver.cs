namespace Renrevel
{
	/// <summary>
	/// Implementation of strategy involving five candidates present in five cells, to the exclusion of all others.
	/// A cell usually doesn't all the candidates in the 1-9 range, that is, all but one cell would have to exist in the
	/// same three boxes on the board.
	/// </summary>
	public class NakedQuintSolver : NakedSolver
	{
		public NakedQuintSolver(Solver s = null) : base(s) {}

		protected sealed override int Depth => 5;
		
		protected sealed override string Name => "Naked Quint Solver";
	}
}
