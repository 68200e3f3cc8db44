// The start: builds the game's scenes in code, as the engine would load them, and plays from typed commands.
using System;

public static class Program
{
    public static void Main(string[] args)
    {
        var game = Game.Start(args, Console.Out);
        string line;
        while ((line = Console.ReadLine()) != null && game.Execute(line))
        {
        }
    }
}
