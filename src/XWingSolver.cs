namespace Renrevel
{
    /// <summary>
    /// Unit fish operating at 2x2 on rows/columns.
    /// </summary>
    public class XWingSolver : FishSolver
    {
        public XWingSolver(Solver s = null) : base(s) {}
		
        protected sealed override string Name => "X Wing Solver";
        protected sealed override int Depth => 2;
    }
}
