namespace Renrevel
{
	/// <summary>
	/// Implementation of strategy involving three candidates present in three cells to the exclusion of all others.
	/// </summary>
	public class HiddenTripleSolver : HiddenSolver
	{
		public HiddenTripleSolver(Solver s = null) : base(s) {}
		
		protected sealed override int Depth => 3;
		
		protected sealed override string Name => "Hidden Triple Solver";
	}
}
