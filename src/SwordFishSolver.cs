namespace Renrevel
{
	/// <summary>
    /// Unit fish operating at 3x3 on rows/columns.
    /// </summary>
	public class SwordFishSolver : FishSolver
	{
		public SwordFishSolver(Solver s = null) : base(s) {}

		protected sealed override string Name => "SwordFish Solver";
		
		protected sealed override int Depth => 3;
	}
}
