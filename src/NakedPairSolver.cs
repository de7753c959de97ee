namespace Renrevel
{
	/// <summary>
	/// Implementation of strategy requiring two candidates present in two cells to the exclusion of all others.
	/// </summary>
	public class NakedPairSolver : NakedSolver
	{
		public NakedPairSolver(Solver s = null) : base(s) {}

		protected sealed override int Depth => 2;
		
		protected sealed override string Name => "Naked Pair Solver";
	}
}
