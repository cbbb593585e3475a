// Stands in for the engine's player: `dotnet run --project stubs/Player [-- SceneName]` starts the game and reads commands, one a line.
using System;

public static class Program
{
    public static void Main(string[] args)
    {
        GamePlayer player = new GamePlayer();
        player.Start(args.Length > 0 ? args[0] : "SplashScreen");
        string line;
        while (!player.Quit && (line = Console.ReadLine()) != null)
            player.Execute(line);
    }
}
