using System;

/// <summary>
/// The start: boots the game on the scene named by the first argument (main_menu by default) and
/// runs the commands read from standard input until quit or the end of input.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Player player = new Player();
        player.Boot(args.Length > 0 ? args[0] : "main_menu");
        string line;
        while ((line = Console.ReadLine()) != null && player.Run(line))
        {
        }
        player.End();
    }
}
