/*
 * Plays the game through its main menu with a scripted pad, one game per test. Each script is an
 * iterator that GameRun's driver steps once a frame, so the asserts run between frames. Since the
 * trial stub signs nobody in, both purchase paths end on the no-buy-rights message.
 */
using System.Collections;
using Microsoft.Xna.Framework.Input;
using Xunit;

public class MenuTests
{
    [Fact]
    public void TheSelectionWrapsAndEachEntryOpensItsScreenAndComesBack()
    {
        GameRun.Play(MenuScript);
    }

    /// <summary>
    /// In the trial the menu is New Game, Purchase, More, Credits, Quit.
    /// </summary>
    static IEnumerable Choose(int entry)
    {
        // Down is pressed, two frames per press, until the wanted entry is selected, wrapping past
        // the last entry.
        MainMenuScreen menu = (MainMenuScreen)GameRun.Top();
        while (menu.selectedEntry != entry)
            yield return GameRun.Press(Buttons.DPadDown);
        yield return GameRun.Press(Buttons.A);
    }

    static IEnumerable BackToTheMenu()
    {
        // The wait allows 600 frames for the screen above to transition off and for the menu to
        // get focus again.
        yield return GameRun.Until(() => GameRun.Top() is MainMenuScreen && GameRun.Top().IsActive, 600);
    }

    IEnumerable MenuScript(AvDu game)
    {
        yield return GameRun.ToMainMenu();
        MainMenuScreen menu = (MainMenuScreen)GameRun.Top();
        // A held button moves the selection once.
        GameRun.Hold(Buttons.DPadUp, true);
        yield return GameRun.Frames(3);
        GameRun.Hold(Buttons.DPadUp, false);
        yield return null;
        // Starting from entry 0, one Up wraps to the last entry, 4, and the Down below wraps back
        // to 0.
        Assert.Equal(4, menu.selectedEntry);
        yield return GameRun.Press(Buttons.DPadDown);
        Assert.Equal(0, menu.selectedEntry);

        yield return Choose(3);
        Assert.IsType<CreditsScreen>(GameRun.Top());
        yield return GameRun.Until(() => menu.ScreenState == ScreenState.Hidden, 600);
        yield return GameRun.Press(Buttons.B);
        yield return BackToTheMenu();

        yield return Choose(2);
        Assert.IsType<VideoScreen>(GameRun.Top());
        yield return BackToTheMenu();

        yield return Choose(1);
        Assert.IsType<NoBuyRightsErrorMenuScreen>(GameRun.Top());
        yield return GameRun.Press(Buttons.B);
        yield return BackToTheMenu();
    }

    [Fact]
    public void AOnTheBuyScreenWithNobodySignedInShowsWhyAndAClosesIt()
    {
        GameRun.Play(BuyScript);
    }

    IEnumerable BuyScript(AvDu game)
    {
        yield return GameRun.PressAAt(37);
        // A at situation 37 has to bring up the buy screen within 60 frames.
        yield return GameRun.Until(() => GameRun.Top() is BuyScreen, 60);

        yield return GameRun.Press(Buttons.A);
        Assert.IsType<NoBuyRightsEcranAchatErrorMenuScreen>(GameRun.Top());
        // Held as a person holds it: the screen closes when A is let go, not reopened under it.
        GameRun.Hold(Buttons.A, true);
        yield return GameRun.Frames(5);
        GameRun.Hold(Buttons.A, false);
        yield return GameRun.Frames(5);
        Assert.IsType<BuyScreen>(GameRun.Top());
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        // Exits is true only when the game closes itself within 300 frames after Quit is chosen.
        Assert.True(GameRun.Exits(QuitScript));
    }

    IEnumerable QuitScript(AvDu game)
    {
        yield return GameRun.ToMainMenu();
        yield return Choose(4);
    }
}
