namespace Renrevel
{
	/// <summary>
	/// Unit fish operating at 5x5 on rows/columns.
	/// </summary>
	public class SquirmBagSolver : FishSolver
	{
		public SquirmBagSolver(Solver s = null) : base(s) {}
		
		protected sealed override string Name => "SquirmBag Solver";
		protected sealed override int Depth => 5;
	}
}
