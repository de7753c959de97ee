/*
 * Sets a cell's value; undo restores the previous one.
 */
namespace Renrevel
{
    public class SetCellValueCommand : Command
    {
        private readonly Cell _cell;
        private readonly int _value;
        /// <summary>
        /// Captured in Execute rather than in the constructor, so Undo restores whatever the cell
        /// held the last time the command ran.
        /// </summary>
        private int _oldValue;

        public SetCellValueCommand(Cell cell, int value)
        {
            _cell = cell;
            _value = value;
        }

        public override void Execute()
        {
            _oldValue = _cell.CellValue;
            _cell.SetCellValue(_value, true);
        }

        public override void Undo()
        {
            _cell.SetCellValue(_oldValue, true);
        }
    }
}
