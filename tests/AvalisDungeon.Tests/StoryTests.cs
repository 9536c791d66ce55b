/*
 * Checks the loaded story data and how the story screen moves between situations: choices wait for
 * the fade, the two deaths, the end, the checkpoint save and the trial stop. Situations are
 * indexed from 0 while their a, b, x and y links count from 1, and GameRun.SitNum reports the
 * index.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

public class StoryTests
{
    [Fact]
    public void TheSituationsLinkTheStoryAsTheGameExpects()
    {
        List<Situation> situations = SaveEtLoad.Load();
        Assert.Equal(100, situations.Count);

        // Following A from the start, and from where each minigame hands back.
        Assert.Contains(5, FollowA(situations, 0, 22));
        Assert.Contains(17, FollowA(situations, 11, 26));
        Assert.Contains(38, FollowA(situations, 23, 38));
        // Intersect keeps the path's order, so this also checks that 40, 50, 65, 80 and 99 come in
        // that order.
        Assert.Equal(new[] { 40, 50, 65, 80, 99 }, FollowA(situations, 38, 99).Intersect(new[] { 40, 50, 65, 80, 99 }));
        // The loss situations 21 and 25 lead by A to indices 22 and 26, the ends of the first two
        // paths.
        Assert.Equal(23, situations[21].a);
        Assert.Equal(27, situations[25].a);

        // Deaths are reached only through GotoDeath1 and GotoDeath2; some choices are not A.
        IEnumerable<int> links = situations.SelectMany(s => new[] { s.a, s.b, s.x, s.y });
        // As 1-based links, 13 and 14 mean indices 12 and 13, the two death situations.
        Assert.DoesNotContain(13, links);
        Assert.DoesNotContain(14, links);
        Assert.Contains(situations, s => s.b > 0 || s.x > 0 || s.y > 0);
    }

    static List<int> FollowA(List<Situation> situations, int from, int to)
    {
        List<int> path = new List<int> { from };
        while (from != to && path.Count <= 100)
            path.Add(from = situations[from].a - 1);
        Assert.Equal(to, from);
        return path;
    }

    [Fact]
    public void AChoiceMovesToItsLinkOnlyAfterTheFadeAndOnlyWhenLinked()
    {
        GameRun.Play(ChoiceScript);
    }

    IEnumerable ChoiceScript(AvDu game)
    {
        yield return GameRun.NewGame();
        Assert.Equal(0, GameRun.SitNum());

        // Y has no link from the start, so after 50 frames the story is still at 0.
        yield return GameRun.Press(Buttons.Y);
        yield return GameRun.Frames(50);
        Assert.Equal(0, GameRun.SitNum());

        // B is linked, but the move waits for the fade: still at 0 after 30 frames, and at 2
        // within 15 more.
        yield return GameRun.Press(Buttons.B);
        yield return GameRun.Frames(30);
        Assert.Equal(0, GameRun.SitNum());
        yield return GameRun.Until(() => GameRun.SitNum() == 2, 15);
    }

    [Fact]
    public void Death1ReturnsWhereItStruckAndDeath2EndsTheStory()
    {
        GameRun.Play(DeathScript);
    }

    IEnumerable DeathScript(AvDu game)
    {
        yield return GameRun.NewGame();
        yield return GameRun.Choose(Buttons.A, 1);
        GameRun.Story().GotoDeath1();
        // GotoDeath1 moves to 12 at once, and its A leads back to situation 1, where the death
        // struck.
        Assert.Equal(12, GameRun.SitNum());
        yield return GameRun.Choose(Buttons.A, 1);

        GameRun.Story().GotoDeath2();
        Assert.Equal(13, GameRun.SitNum());
        yield return GameRun.Press(Buttons.A);
        // Death2's A leaves the story for the main menu and removes the story screen.
        yield return GameRun.Until(() => GameRun.Top() is MainMenuScreen, 60);
        Assert.Null(GameRun.Story());
    }

    [Fact]
    public void AAtTheEndOfTheGameReturnsToTheMenu()
    {
        GameRun.Play(EndScript);
    }

    IEnumerable EndScript(AvDu game)
    {
        yield return GameRun.ToMainMenu();
        GameRun.StartStoryAt(98);
        yield return GameRun.Choose(Buttons.A, 99);
        yield return GameRun.Press(Buttons.A);
        yield return GameRun.Until(() => GameRun.Top() is MainMenuScreen, 60);
    }

    [Fact]
    public void Checkpoint1IsSavedOnceAndTheFullGameContinuesFromIt()
    {
        GameRun.Play(CheckpointScript);
    }

    IEnumerable CheckpointScript(AvDu game)
    {
        Guide.SimulateTrialMode = false;
        yield return GameRun.ToMainMenu();
        MainMenuScreen menu = (MainMenuScreen)GameRun.Top();
        // The full game's menu starts with four entries. Once checkpoint 1 is unlocked a fifth
        // appears, and one DPadDown press then picks the entry that continues at 40.
        Assert.Equal(4, menu.MenuEntries.Count);

        GameRun.StartStoryAt(39);
        yield return GameRun.Choose(Buttons.A, 40);
        SavedData reloaded = new SavedData();
        reloaded.Load();
        Assert.True(reloaded.unlockedContinue);

        // Back at 40 with the flag already set, nothing is written again.
        string saveFile = Path.Combine(System.Environment.GetEnvironmentVariable("XDG_DATA_HOME"), AvDu.CONTAINER_NAME, "SavedData.sd");
        File.Delete(saveFile);
        GameRun.Story().GotoDeath1();
        yield return GameRun.Choose(Buttons.A, 40);
        Assert.False(File.Exists(saveFile));

        game.ScreenManager.RemoveScreen(GameRun.Story());
        yield return GameRun.Until(() => menu.MenuEntries.Count == 5 && menu.IsActive);
        yield return GameRun.Press(Buttons.DPadDown);
        yield return GameRun.Press(Buttons.A);
        yield return GameRun.Until(() => GameRun.Top() is GamePlayScreen);
        Assert.Equal(40, GameRun.SitNum());
    }

    [Fact]
    public void InTheTrialSituation38StacksTheBuyScreenAndBReturnsToTheMenu()
    {
        GameRun.Play(TrialScript);
    }

    IEnumerable TrialScript(AvDu game)
    {
        // Reaching 38 in trial mode stacks the buy screen over the story within 60 frames.
        yield return GameRun.PressAAt(37);
        yield return GameRun.Until(() => GameRun.Top() is BuyScreen, 60);
        Assert.Equal(38, GameRun.SitNum());

        yield return GameRun.Press(Buttons.B);
        yield return GameRun.Until(() => GameRun.Top() is MainMenuScreen);
        Assert.Null(GameRun.Story());
    }
}
