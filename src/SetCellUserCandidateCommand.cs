/*
 * Toggles one of the player's candidate marks on a cell; undo toggles it back.
 */
namespace Renrevel
{
    public class SetCellUserCandidateCommand : Command
    {
        private readonly Cell _cell;
        private readonly int _candidate;

        public SetCellUserCandidateCommand(Cell cell, int candidate)
        {
            _cell = cell;
            _candidate = candidate;
        }

        public override void Execute()
        {
            _cell.SetCellUserCandidate(_candidate, _cell.UserCandidates[_candidate] > -1 ? -1 : _candidate, true);
        }

        public override void Undo()
        {
            Execute();
        }
    }
}
