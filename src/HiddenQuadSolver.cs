namespace Renrevel
{
	/// <summary>
	/// Implementation of strategy involving four candidates being present in four cells, to the exclusion of all others.
	/// </summary>
	public class HiddenQuadSolver : HiddenSolver
	{
		public HiddenQuadSolver(Solver s = null) : base(s) {}
		
		protected sealed override int Depth => 4;
		
		protected sealed override string Name => "Hidden Quad Solver";
	}
}
