namespace Renrevel
{
	/// <summary>
	/// Implementation of strategy requiring three candidates present in three cells to the exclusion of all others.
	/// </summary>
	public class NakedTripleSolver : NakedSolver
	{
		public NakedTripleSolver(Solver s = null) : base(s) {}

		protected sealed override int Depth => 3;
		protected sealed override string Name => "Naked Triple Solver";
	}
}
