namespace Renrevel
{
	/// <summary>
	/// Implementation of strategy involving two candidates being present in two cells, to the exclusion of all others.
	/// </summary>
	public class HiddenPairSolver : HiddenSolver
	{
		public HiddenPairSolver(Solver s = null) : base(s) {}
		
		protected sealed override int Depth => 2;
		
		protected sealed override string Name => "Hidden Pair Solver";
	}
}
