using System;

/// <summary>
/// Starts the game on MainMenu and runs one typed command a line (an optional argument seeds the
/// game's random numbers). After each command it prints what the screen would show.
/// </summary>
public static class Program
{
    public static void Main(string[] p_args)
    {
        Host host = new Host(p_args.Length > 0 ? int.Parse(p_args[0]) : Environment.TickCount);
        Console.WriteLine(Host.Help);
        Console.WriteLine(host.Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine(host.Run(line));
        }
    }
}
