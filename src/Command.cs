/*
 * A reversible player action run through the CommandManager.
 */
namespace Renrevel
{
    public abstract class Command
    {
        public abstract void Execute();
        public abstract void Undo();
    }
}
