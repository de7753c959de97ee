namespace Renrevel
{
	/// <summary>
	/// Unit fish operating at 4x4 on rows/columns.
	/// </summary>
	public class JellyFishSolver : FishSolver
	{
		public JellyFishSolver(Solver s = null) : base(s) {}
		
		protected sealed override string Name => "JellyFish Solver";
		protected sealed override int Depth => 4;
	}
}
