/*
 * Plays the game end to end through a seeded Host, one typed command at a time, and checks the
 * text screen that each command returns. Most tests start from Play.Menu or Play.Game, then read
 * the timer, score, cash, npcs and money lines with Play's parsers. Play.Until steps frame by
 * frame until a condition holds, so waits for NPCs or cash changes have an upper bound rather than
 * an exact time. GameManager state is also read directly through the static MonoInstance, and the
 * assembly runs these tests one at a time.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The game's play, run through the example's scenes with typed commands.
/// </summary>
public class GameTests
{
    [Fact]
    public void IntroFadesTheLogoInAndOutThenShowsTheTitleScreen()
    {
        // Waits add up. Alpha is 0.50 at 1 s and 1.00 at 2.2 s and 2.5 s. It falls to 0.53 at 3.5
        // s and 0.00 at 4.6 s, with no panel up yet. At 5.1 s the logo is gone and the title
        // screen shows.
        Host host = new Host(1);
        Assert.Contains("logo alpha 0.50", host.Run("wait 1"));
        Assert.Contains("logo alpha 1.00", host.Run("wait 1.2"));
        Assert.Contains("logo alpha 1.00", host.Run("wait 0.3"));
        Assert.Contains("logo alpha 0.53", host.Run("wait 1"));
        string screen = host.Run("wait 1.1");
        Assert.Contains("logo alpha 0.00", screen);
        Assert.Contains("up: none", screen);
        screen = host.Run("wait 0.5");
        Assert.DoesNotContain("logo", screen);
        Assert.Contains("up: TitleScreen", screen);
    }

    [Fact]
    public void MenuLeadsToCreditsAndBackThenPlayKeepsTheDontDestroyObject()
    {
        Host host = Play.Menu();
        // Only the title screen is up at first, so the Credits button cannot be clicked until
        // ExitTitleScreen opens the main menu.
        Assert.StartsWith("No ShowCredit button", host.Run("click ShowCredit"));
        Assert.Contains("up: MainMenu\n", host.Run("click ExitTitleScreen"));
        Assert.Contains("up: Credits\n", host.Run("click ShowCredit"));
        Assert.Contains("up: MainMenu\n", host.Run("click ShowMainMenu"));
        string screen = host.Run("click PlayGame");
        Assert.StartsWith("scene GameplayScene", screen);
        // The screen ends with the count of kept objects, which is 1 after the first scene change.
        Assert.EndsWith("kept: 1", screen);
    }

    [Fact]
    public void OpeningDialogueTypesEachLineAndFixAdvancesToTheGame()
    {
        Host host = Play.Menu();
        // Line picks the first screen line that starts with "dialogue", or "" if there is none.
        // Text is typed over time, so the Chief's line starts empty.
        Assert.Equal("dialogue [Chief] ", Play.Line(Play.Run(host, "click ExitTitleScreen", "click PlayGame"), "dialogue"));
        // After 1 s, five characters of the line have appeared.
        Assert.Equal("dialogue [Chief] The r", Play.Line(host.Run("wait 1"), "dialogue"));
        Assert.Equal("dialogue [Chief] The roads are cracking all over town.", Play.Line(host.Run("wait 7"), "dialogue"));
        // The previous line is already complete, so Fix advances to the Worker's line rather than
        // completing it. 1.2 s of typing then shows six characters.
        Assert.Equal("dialogue [Worker] I have", Play.Line(Play.Run(host, "press Fix", "wait 1.2"), "dialogue"));
        Assert.Equal("dialogue [Worker] I have my hammer and my patch kit.", Play.Line(host.Run("press Fix"), "dialogue"));
        // This press advances to the last Chief line, and the cutscene is still on.
        Assert.Equal("dialogue [Chief] ", Play.Line(host.Run("press Fix"), "dialogue"));
        Assert.True(MonoInstance<GameManager>.Instance.CutsceneOn);
        // One press completes the last line and the next leaves the dialogue, showing the HUD with
        // full time, zero score and 3 cash.
        string screen = Play.Run(host, "press Fix", "press Fix");
        Assert.Contains("up: Timer, Score, Cash\ntimer 180 | score 00000000 | cash 3", screen);
        Assert.False(MonoInstance<GameManager>.Instance.CutsceneOn);
    }

    [Fact]
    public void TimerCountsDownThenTheGameGoesBackToTheMainMenuAndCanBePlayedAgain()
    {
        Host host = Play.Game();
        // Play.Game has already spent 0.3 s, so 9.7 s more makes 10 s and the timer reads 170 of
        // 180.
        Assert.Contains("timer 170 |", host.Run("wait 9.7"));
        Assert.Contains("timer 1 |", host.Run("wait 169"));
        // At 180 s in total the game returns to the main menu.
        string screen = host.Run("wait 1");
        Assert.StartsWith("scene MainMenu", screen);
        // The menu's DontDestroy object is loaded again beside the kept one.
        Assert.EndsWith("kept: 2", screen);
        // The intro plays again before the title screen comes up.
        Assert.Contains("up: TitleScreen", host.Run("wait 6"));
        Assert.Contains("up: DialoguePanel", Play.Run(host, "click ExitTitleScreen", "click PlayGame"));
    }

    [Fact]
    public void PlayerWalksFacesAndTargetsTheTileInFrontAndPausesAfterAPress()
    {
        Host host = Play.Game();
        // A speed of 2 units per second follows from the moves below: 0.5 s to the right moves the
        // player 1 unit, and 0.25 s to the left moves them 0.5.
        Assert.Contains("player (-3.00, 0.00) facing right, target row 1 col 1", host.Screen());
        Assert.Contains("player (-2.00, 0.00) facing right, target row 1 col 2", Play.Run(host, "hold Horizontal 1", "wait 0.5"));
        Assert.Contains("player (-2.50, 0.00) facing left, target none", Play.Run(host, "hold Horizontal -1", "wait 0.25"));
        Assert.Contains("player (-2.50, 1.00) facing left, target none", Play.Run(host, "hold Horizontal 0", "hold Vertical 1", "wait 0.5"));
        // With both axes held, the player moves 1 unit along the diagonal, about 0.71 on each
        // axis, so diagonal speed equals straight speed.
        Assert.Contains("player (-1.79, 1.71) facing right, target row 3 col 2", Play.Run(host, "hold Horizontal 1", "wait 0.5"));

        // Controls stay locked for 0.3 s after a press, and a press during the lock is not read.
        Play.Run(host, "hold Horizontal 0", "hold Vertical 0", "press Fix", "hold Horizontal 1");
        Assert.Contains("player (-1.79, 1.71)", host.Run("wait 0.25"));
        string screen = host.Run("press Break");
        Assert.Contains("player (-1.79, 1.71)", screen);
        // Row 3 is unchanged, which shows the Break press was ignored during the lock.
        Assert.Contains("row 3: Fixed 3, Fixed 3,", screen);
        Assert.Contains("player (-1.59, 1.71)", host.Run("wait 0.1"));
    }

    [Fact]
    public void BreakCracksATileUntilBrokenAndFixScoresByTheSecretarysRow()
    {
        Host host = Play.Game(7);
        // Each Break lowers the tile's count by one, from Fixed 3 down to Fixed 0. The next Break
        // turns it into Broken 3.
        Assert.Contains("row 1: Fixed 2, Fixed 3", host.Run("press Break"));
        Assert.Contains("row 1: Fixed 1, Fixed 3", Play.Run(host, "wait 0.3", "press Break"));
        Assert.Contains("row 1: Fixed 0, Fixed 3", Play.Run(host, "wait 0.3", "press Break"));
        Assert.Contains("row 1: Broken 3, Fixed 3", Play.Run(host, "wait 0.3", "press Break"));
        string screen = Play.Run(host, "wait 0.3", "press Fix");
        Assert.Contains("row 1: Fixed 3, Fixed 3", screen);
        Assert.Contains("score 00000100", screen);
        // Fix on a tile that is already intact adds no score.
        Assert.Contains("score 00000100", Play.Run(host, "wait 0.3", "press Fix"));

        host.Run("wait 0.3");
        Play.BreakTile(host);
        Play.Until(host, s => MonoInstance<GameManager>.Instance.SecretaryRowNum == 1, 30f);
        // Score goes from 100 to 300, so a fix on the secretary's row earns 200.
        Assert.Contains("score 00000300", host.Run("press Fix"));

        // Another NPC leaving the road keeps the secretary's row.
        int rowBefore = 0;
        Dictionary<string, (float x, float y)> npcsBefore = Play.Npcs(host.Screen());
        // Each frame is compared with the one before. The wait ends when a non-secretary NPC seen
        // before is gone, Secretary 1 is still there, and the row was non-zero on the previous
        // frame.
        Play.Until(host, s =>
        {
            Dictionary<string, (float x, float y)> npcs = Play.Npcs(s);
            bool otherLeft = rowBefore != 0 && npcs.ContainsKey("Secretary 1") && npcsBefore.Keys.Any(n => !n.StartsWith("Secretary") && !npcs.ContainsKey(n));
            npcsBefore = npcs;
            rowBefore = MonoInstance<GameManager>.Instance.SecretaryRowNum;
            return otherLeft;
        }, 120f);
        Assert.NotEqual(0, MonoInstance<GameManager>.Instance.SecretaryRowNum);
    }

    [Fact]
    public void NpcsStartOnTimeWalkAcrossARowAndVanish()
    {
        Host host = Play.Game();
        Dictionary<string, string> firstSeen = new Dictionary<string, string>();
        List<(float x, float y)> secretaryTrack = new List<(float x, float y)>();
        bool secretaryVanished = false;
        Play.Until(host, screen =>
        {
            Dictionary<string, (float x, float y)> npcs = Play.Npcs(screen);
            // NPC names look like "Secretary 1". Only the type word is kept, and the timer reading
            // when that type first shows up is recorded.
            foreach (string name in npcs.Keys.Where(n => !firstSeen.ContainsKey(n.Split(' ')[0])))
            {
                firstSeen[name.Split(' ')[0]] = Play.Line(screen, "timer").Split(' ')[1];
            }
            if (npcs.TryGetValue("Secretary 1", out (float x, float y) position))
            {
                if (!secretaryVanished)
                {
                    secretaryTrack.Add(position);
                }
            }
            else
            {
                // Vanishing counts only after at least one position was tracked, and later
                // positions are not added.
                secretaryVanished |= secretaryTrack.Count > 0;
            }
            return firstSeen.Count == 3 && secretaryVanished;
        }, 60f);

        Assert.Equal("175", firstSeen["Secretary"]);
        Assert.Equal("165", firstSeen["Officer"]);
        Assert.Equal("140", firstSeen["Citizen"]);
        // Along one row from one end to the other, then off the road by a start point.
        float row = secretaryTrack.First(p => p.x > -3.5f && p.x < 3.5f).y;
        Assert.Contains((3.5f, row), secretaryTrack);
        Assert.Contains((-3.5f, row), secretaryTrack);
        Assert.True(secretaryTrack.Last().y > 5.9f || secretaryTrack.Last().y < -2.9f);
    }

    [Fact]
    public void OfficerOnACrackedTileStopsAndTakesCashUntilTheGameEnds()
    {
        Host host = Play.Game();
        // Play.CrackFirstColumn breaks row 1's first tile and lowers rows 2 to 4 by one each.
        Assert.Contains("row 4: Fixed 2,", Play.CrackFirstColumn(host));
        string screen = Play.Until(host, s => s.Contains("cash 2"), 60f);
        Dictionary<string, (float x, float y)> before = Play.Npcs(screen);
        Dictionary<string, (float x, float y)> stopped = Play.Npcs(host.Run("wait 0.9"));
        // The officer is the only one whose position did not change over 0.9 s. Single fails if
        // there are zero or several.
        string officer = before.Keys.Single(n => n.StartsWith("Officer") && stopped[n].Equals(before[n]));
        // After 1.1 s in all, the officer is moving again.
        Assert.NotEqual(before[officer], Play.Npcs(host.Run("wait 0.2"))[officer]);

        Play.Until(host, s => s.Contains("cash 1"), 60f);
        // The next change after cash 1 is the return to the main menu.
        Assert.StartsWith("scene MainMenu", Play.Until(host, s => !s.Contains("cash 1"), 60f));
    }

    [Fact]
    public void CitizenOnABrokenTileDropsMoneyThatThePlayerPicksUp()
    {
        Host host = Play.Game(49);
        Play.BreakTile(host);
        string screen = Play.Until(host, s => Play.Money(s).Count > 0, 60f);
        Assert.Contains("score 00000000 | cash 2", screen);
        // The broken tile cost one cash, and the money lies at (-1.3, 0).
        Assert.Equal((-1.3f, 0f), Play.Money(screen).Single());

        // Starting from x = -3 at 2 units per second, 0.85 s covers 1.7 units and reaches the
        // money. Picking it up gives 100 score and restores cash to 3.
        screen = Play.Run(host, "hold Horizontal 1", "wait 0.85");
        Assert.Contains("score 00000100 | cash 3", screen);
        Assert.Contains("money: none", screen);
    }
}
