/*
 * A 3x3 box of the board, its cells in row-major order.
 */
namespace Renrevel
{
    public class Box : Unit
    {
        public Box(int b) : base(b)
        {
            _cells = new Cell[9];
            for (var i = 0; i < 9; i++)
            {
                // Box b sits at block row b / 3 and block column b % 3, and cell i is offset i / 3
                // rows and i % 3 columns inside it. For b = 5 and i = 4, that gives row 3 + 1 = 4
                // and column 6 + 1 = 7.
                _cells[i] = Grid.CellAt((b / 3) * 3 + i / 3, (b % 3) * 3 + i % 3);
            }
            _rows = new Cell[3][];
            _columns = new Cell[3][];
            // Because _cells is row-major, a local row takes three consecutive entries and a local
            // column takes every third entry.
            for (var i = 0; i < 3; i++)
            {
                _rows[i] = new[] { _cells[i * 3], _cells[i * 3 + 1], _cells[i * 3 + 2] };
                _columns[i] = new[] { _cells[i], _cells[i + 3], _cells[i + 6] };
            }
        }

        public override Cell[] Cells { get { return _cells; } }

        public Cell[] CellsInRow(int row)
        {
            // An index outside 0–2 returns an empty array instead of throwing.
            return row >= 0 && row < 3 ? _rows[row] : new Cell[0];
        }

        public Cell[] CellsInColumn(int column)
        {
            return column >= 0 && column < 3 ? _columns[column] : new Cell[0];
        }

        private Cell[] _cells;
        private Cell[][] _rows;
        private Cell[][] _columns;
    }
}
