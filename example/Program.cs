using System;

/// <summary>
/// Starts the game and reads commands from standard input, one a line; end of input quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        var host = new GameHost(true);
        string line;
        while (!host.Quit && (line = Console.ReadLine()) != null)
        {
            var output = host.Command(line);
            if (output.Length > 0) Console.WriteLine(output.TrimEnd('\n'));
        }
        if (!host.Quit) host.Command("quit");
    }
}
