// The game's start: plays the engine's part (see Host and Scenes), reading commands from standard input.
using System;

namespace Renrevel.Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Host.Start(args.Length > 0 ? args[0] : null);
            string line;
            while (!UnityEngine.StandIn.QuitRequested && (line = Console.ReadLine()) != null)
            {
                Host.Execute(line);
            }
        }
    }
}
