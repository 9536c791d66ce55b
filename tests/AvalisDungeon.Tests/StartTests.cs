/*
 * Runs the game from its start and checks the intro, the main menu, saved flags and music cues.
 * The save test plays two runs over one save folder, so what the first run saves must be loaded by
 * the second.
 */
using System.Collections;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartShowsTheIntroAndAGoesToTheMainMenuWithStorageOpen()
    {
        GameRun.Play(StartScript);
    }

    IEnumerable StartScript(AvDu game)
    {
        yield return null;
        Assert.IsType<IntroScreen>(GameRun.Top());
        yield return GameRun.ToMainMenu();
        Assert.NotNull(game.StorageContainer);
        // A fresh save folder starts with Continue locked.
        Assert.False(game.savedData.unlockedContinue);
    }

    [Fact]
    public void BOnTheIntroEndsTheProgram()
    {
        // Holding B on the first frame of the intro must make the program exit.
        Assert.True(GameRun.Exits(game => { GameRun.Hold(Buttons.B, true); return GameRun.Frames(1); }));
    }

    [Fact]
    public void SavedFlagsComeBackAfterANewStart()
    {
        string folder = GameRun.NewSaveFolder();
        GameRun.Play(game => SaveScript(game), folder);
        GameRun.Play(game => LoadScript(game), folder);
    }

    IEnumerable SaveScript(AvDu game)
    {
        yield return GameRun.ToMainMenu();
        game.savedData.unlockedContinue2 = true;
        game.savedData.unlockedSit087 = true;
        game.savedData.Save();
    }

    IEnumerable LoadScript(AvDu game)
    {
        yield return GameRun.ToMainMenu();
        Assert.True(game.savedData.unlockedContinue2);
        Assert.True(game.savedData.unlockedSit087);
        // A flag the first run never set stays false after loading.
        Assert.False(game.savedData.unlockedContinue);
    }

    [Fact]
    public void TheMenuPlaysItsMusicOnceAndLeavesTheStoryItsOwn()
    {
        GameRun.Play(MusicScript);
    }

    IEnumerable MusicScript(AvDu game)
    {
        yield return GameRun.ToMainMenu();
        Cue menuMusic = GameRun.Field<Cue>(game, "m_musicCue");
        Assert.Equal("intromaster", menuMusic.Name);
        yield return GameRun.Frames(10);
        // Getting the same cue object ten frames later shows the menu music is not restarted each
        // frame.
        Assert.Same(menuMusic, GameRun.Field<Cue>(game, "m_musicCue"));

        yield return GameRun.Press(Buttons.A);
        yield return GameRun.Until(() => GameRun.Top() is GamePlayScreen);
        yield return GameRun.Frames(10);
        // Once the story is up, its own cue has replaced the menu's.
        Assert.Equal("musique1", GameRun.Field<Cue>(game, "m_musicCue").Name);
    }
}
