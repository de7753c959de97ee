/*
 * Groups the nine cells of one grid row and splits them into three horizontal segments of three
 * cells. All cells come from Grid, so they are the same objects the columns use.
 */
using UnityEngine;

namespace Renrevel
{
	public class Row : Unit
	{
		public Row(int r) : base(r)
		{
            _cells = new[] { Grid.CellAt(r, 0), Grid.CellAt(r, 1), Grid.CellAt(r, 2), Grid.CellAt(r, 3), Grid.CellAt(r, 4), Grid.CellAt(r, 5), Grid.CellAt(r, 6), Grid.CellAt(r, 7), Grid.CellAt(r, 8) };
            // Segment 0 holds columns 0 to 2, 1 holds 3 to 5, and 2 holds 6 to 8; CellsInBox
            // returns an empty array for any other index.
            _boxes = new[] { new[] {Grid.CellAt(r, 0), Grid.CellAt(r, 1), Grid.CellAt(r, 2) },
                            new[] {Grid.CellAt(r, 3), Grid.CellAt(r, 4), Grid.CellAt(r, 5) },
                            new[] {Grid.CellAt(r, 6), Grid.CellAt(r, 7), Grid.CellAt(r, 8) }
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
