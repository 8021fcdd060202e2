using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the example host as a player would, with typed commands.
/// </summary>
internal static class Play
{
    public static string Run(Host p_host, params string[] p_commands)
    {
        string screen = null;
        foreach (string command in p_commands)
        {
            screen = p_host.Run(command);
        }
        return screen;
    }

    /// <summary>
    /// Through the intro to the title screen.
    /// </summary>
    public static Host Menu(int p_seed = 1)
    {
        Host host = new Host(p_seed);
        Assert.Contains("up: TitleScreen", host.Run("wait 6"));
        return host;
    }

    /// <summary>
    /// From the title screen through the opening dialogue (a press completes each line, the next
    /// advances), until the controls are free.
    /// </summary>
    public static Host Game(int p_seed = 1)
    {
        Host host = Menu(p_seed);
        Assert.Contains("up: Timer, Score, Cash", Run(host, "click ExitTitleScreen", "click PlayGame", "press Fix", "press Fix", "press Fix", "press Fix", "press Fix", "press Fix", "wait 0.3"));
        return host;
    }

    /// <summary>
    /// Breaks the intact tile in front: four Break presses, each followed by the 0.3 s lock.
    /// </summary>
    public static string BreakTile(Host p_host)
    {
        return Run(p_host, "press Break", "wait 0.3", "press Break", "wait 0.3", "press Break", "wait 0.3", "press Break", "wait 0.3");
    }

    /// <summary>
    /// Breaks the first tile of row 1 and damages the first tile of rows 2 to 4, walking up.
    /// </summary>
    public static string CrackFirstColumn(Host p_host)
    {
        BreakTile(p_host);
        string screen = null;
        for (int row = 2; row <= 4; row++)
        {
            screen = Run(p_host, "hold Vertical 1", "wait 0.5", "hold Vertical 0", "press Break", "wait 0.3");
        }
        return screen;
    }

    /// <summary>
    /// Runs frames until the screen fits, for at most p_seconds; returns that screen or fails.
    /// </summary>
    public static string Until(Host p_host, Func<string, bool> p_fits, float p_seconds)
    {
        for (float t = 0f; t < p_seconds; t += Host.Step)
        {
            string screen = p_host.Run("wait " + Host.Step);
            if (p_fits(screen))
            {
                return screen;
            }
        }
        throw new Xunit.Sdk.XunitException("The screen never showed what was awaited.");
    }

    public static string Line(string p_screen, string p_start)
    {
        return p_screen.Split('\n').FirstOrDefault(l => l.StartsWith(p_start)) ?? "";
    }

    /// <summary>
    /// The active NPCs on the screen by name, with their positions.
    /// </summary>
    public static Dictionary<string, (float x, float y)> Npcs(string p_screen)
    {
        return Regex.Matches(Line(p_screen, "npcs:"), @"(\w+ \d) \((-?[\d.]+), (-?[\d.]+)\)").ToDictionary(m => m.Groups[1].Value, m => (Number(m.Groups[2].Value), Number(m.Groups[3].Value)));
    }

    public static List<(float x, float y)> Money(string p_screen)
    {
        return Regex.Matches(Line(p_screen, "money:"), @"\((-?[\d.]+), (-?[\d.]+)\)").Select(m => (Number(m.Groups[1].Value), Number(m.Groups[2].Value))).ToList();
    }

    private static float Number(string p_text)
    {
        return float.Parse(p_text, CultureInfo.InvariantCulture);
    }
}
