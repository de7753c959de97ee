/*
 * Groups the nine cells of one grid column and splits them into three vertical segments of three
 * cells each. All cells come from Grid, so they are the same Cell objects the rows use.
 */
using UnityEngine;

namespace Renrevel
{
	public class Column : Unit
	{
		public Column(int c) : base(c)
		{
            _cells = new[] { Grid.CellAt(0, c), Grid.CellAt(1, c), Grid.CellAt(2, c), Grid.CellAt(3, c), Grid.CellAt(4, c), Grid.CellAt(5, c), Grid.CellAt(6, c), Grid.CellAt(7, c), Grid.CellAt(8, c) };
            // Segment 0 holds rows 0 to 2, segment 1 rows 3 to 5, and segment 2 rows 6 to 8; any
            // other index in CellsInBox yields an empty array.
            _boxes = new[] { new[] {Grid.CellAt(0, c), Grid.CellAt(1, c), Grid.CellAt(2, c) },
                            new[] {Grid.CellAt(3, c), Grid.CellAt(4, c), Grid.CellAt(5, c) },
                            new[] {Grid.CellAt(6, c), Grid.CellAt(7, c), Grid.CellAt(8, c) }
                            };
		}

        public override Cell[] Cells { get { return _cells; } }
        public Cell[] CellsInBox(int box)
        {            
            return box >= 0 && box < 3 ? _boxes[box] : new Cell[0];
        }

        private Cell[] _cells;
        private Cell[][] _boxes;
    }
}
