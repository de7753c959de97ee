namespace Renrevel
{
	/// <summary>
	/// Implementation of strategy involving four candidates present in four cells, to the exclusion of all others.
	/// </summary>
	public class NakedQuadSolver : NakedSolver
	{
		public NakedQuadSolver(Solver s = null) : base(s) {}

		protected sealed override int Depth => 4;
		
		protected sealed override string Name => "Naked Quad Solver";
	}
}
