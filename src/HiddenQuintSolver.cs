namespace Renrevel
{
	/// <summary>
	/// Implementation of a strategy involving five candidates being present in five cells, to the exclusion of all others.
	/// </summary>
	public class HiddenQuintSolver : HiddenSolver
	{
		public HiddenQuintSolver(Solver s = null) : base(s) {}
		
		protected sealed override int Depth => 5;
		
		protected sealed override string Name => "Hidden Quint Solver";
	}
}
