/*
 * A help button that costs one credit and only runs while the command manager has undos,
 * requesting undo of the last command.
 */
namespace Renrevel
{
    public class GameUndoView : HelpView
    {
        protected override int HelpCost { get { return 1; } }

        protected override bool CanExecuteHelp { get { return SingleInstance<CommandManager>.Instance.HasUndos; } }

        protected override void HelpButtonClicked()
        {
            EventManager.Invoke<Events.RequestUndoLastCommandEvent>();
        }
    }
}
