/*
 * Executes requested commands and keeps the undo and redo stacks.
 */
using System.Collections.Generic;

namespace Renrevel
{
    public class CommandManager : SingleInstance
    {
        /// <summary>
        /// The most recent command sits on top. A command moves between the two stacks as it is
        /// undone and redone.
        /// </summary>
        private readonly Stack<Command> _undos = new Stack<Command>();
        private readonly Stack<Command> _redos = new Stack<Command>();

        public bool HasUndos { get { return _undos.Count > 0; } }

        /// <summary>
        /// Handlers are registered only while the component is enabled, so requests raised while it
        /// is disabled reach no one and are dropped.
        /// </summary>
        private void OnEnable()
        {
            EventManager.Subscribe<Events.RequestExecuteCommandEvent>(OnExecuteCommand);
            EventManager.Subscribe<Events.RequestUndoLastCommandEvent>(OnUndoLastCommand);
            EventManager.Subscribe<Events.RequestRedoLastCommandEvent>(OnRedoLastCommand);
        }

        private void OnDisable()
        {
            EventManager.Unsubscribe<Events.RequestExecuteCommandEvent>(OnExecuteCommand);
            EventManager.Unsubscribe<Events.RequestUndoLastCommandEvent>(OnUndoLastCommand);
            EventManager.Unsubscribe<Events.RequestRedoLastCommandEvent>(OnRedoLastCommand);
        }

        private void OnExecuteCommand(Events.RequestExecuteCommandEvent evt)
        {
            // The command runs before it is recorded. Any new command makes the old redo history
            // meaningless, so that history is cleared.
            evt.Command.Execute();
            _undos.Push(evt.Command);
            _redos.Clear();
            EventManager.Invoke<Events.RequestRedrawBoardEvent>();
        }

        private void OnUndoLastCommand(Events.RequestUndoLastCommandEvent evt)
        {
            // An empty undo stack is ignored, but the board redraw is still requested.
            if (_undos.Count > 0)
            {
                var command = _undos.Pop();
                command.Undo();
                _redos.Push(command);
            }
            EventManager.Invoke<Events.RequestRedrawBoardEvent>();
        }

        private void OnRedoLastCommand(Events.RequestRedoLastCommandEvent evt)
        {
            if (_redos.Count > 0)
            {
                var command = _redos.Pop();
                // Redo calls Execute again, so every command must be able to run again after its
                // Undo.
                command.Execute();
                _undos.Push(command);
            }
            EventManager.Invoke<Events.RequestRedrawBoardEvent>();
        }
    }
}
