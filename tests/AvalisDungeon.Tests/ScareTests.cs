/*
 * Checks the scare challenge in two ways: directly through its pieces, and through scripted runs
 * that play a new game to the first scare. The direct tests cover the scares each start point
 * arms, the inclusive random helper, storyboard interpolation, cube normals and sound triggers.
 * The runs share ToTheFirstScare, which presses A up to situation 5 and waits for the scare
 * screen's m_time to reach 30 before any challenge button is pressed. ScareChallengeManager is
 * static, so its state is shared across tests.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

public class ScareTests
{
    [Fact]
    public void EachStartArmsOnlyTheScaresFromItsPointAndGivesBackTheSpareLife()
    {
        // Setting LifeLost first shows that StartFromBeginning clears it. From the beginning the
        // scare at 5 is armed and 4 has none; checkpoint 1 drops 5 and arms 50; checkpoint 2 drops
        // 50 and arms 80.
        ScareChallengeManager.LifeLost = true;
        ScareChallengeManager.StartFromBeginning();
        Assert.False(ScareChallengeManager.LifeLost);
        Assert.NotNull(ScareChallengeManager.CheckForScare(5));
        Assert.Null(ScareChallengeManager.CheckForScare(4));

        ScareChallengeManager.StartFromCheckpoint1();
        Assert.Null(ScareChallengeManager.CheckForScare(5));
        Assert.NotNull(ScareChallengeManager.CheckForScare(50));

        ScareChallengeManager.StartFromCheckpoint2();
        Assert.Null(ScareChallengeManager.CheckForScare(50));
        Assert.NotNull(ScareChallengeManager.CheckForScare(80));
        // Resetting to the beginning keeps the shared static state from carrying into other tests.
        ScareChallengeManager.StartFromBeginning();
    }

    [Fact]
    public void RandomIntIncludesBothEnds()
    {
        // RandomScary and the gun sounds count on every value from min to max.
        HashSet<int> seen = new HashSet<int>();
        // Any one value that can be drawn is missed in all 1000 draws with odds of about
        // (5/6)^1000, so a missing 6 means the top end is excluded.
        for (int i = 0; i < 1000; i++)
            seen.Add(MathH.RandomInt(1, 6));
        Assert.Equal(new HashSet<int> { 1, 2, 3, 4, 5, 6 }, seen);
    }

    [Fact]
    public void TheStoryboardInterpolatesBetweenKeysAndHoldsBeforeTheFirstAndPastTheLast()
    {
        Storyboard storyboard = new Storyboard(5);
        storyboard.AddCameraItem(0, new StoryboardCameraItem(new Vector3(0, 0, -100), new Vector2(0, 0)));
        storyboard.AddCameraItem(10, new StoryboardCameraItem(new Vector3(0, 0, -50), new Vector2(10, 20)));
        storyboard.AddColorItem(0, new StoryboardColorItem(Color.Black));
        storyboard.AddColorItem(10, new StoryboardColorItem(Color.White));
        storyboard.AddShakeItem(0, new StoryboardShakeItem(0));
        storyboard.AddShakeItem(10, new StoryboardShakeItem(4));

        Vector3 position, target;
        Color color;
        float shake;
        // Time 5 is halfway between keys 0 and 10. Position z goes from -100 to -75, the target's
        // x and y go to half of (10, 20), R lands near 127 of 255, and shake is half of 4. The
        // target's z of 5 matches the constructor's argument.
        storyboard.CalculateVisuals(5, out position, out target, out color, out shake);
        Assert.Equal(new Vector3(0, 0, -75), position);
        Assert.Equal(new Vector3(5, 10, 5), target);
        Assert.InRange(color.R, 126, 129);
        Assert.Equal(2, shake);

        // Time 30 is past the last key, so every value holds at its key-10 value.
        storyboard.CalculateVisuals(30, out position, out target, out color, out shake);
        Assert.Equal(new Vector3(0, 0, -50), position);
        Assert.Equal(new Vector3(10, 20, 5), target);
        Assert.Equal(Color.White, color);
        Assert.Equal(4, shake);

        Storyboard late = new Storyboard(0);
        late.AddCameraItem(0, new StoryboardCameraItem(new Vector3(0, 0, -100), new Vector2(0, 0)));
        late.AddColorItem(5, new StoryboardColorItem(Color.White));
        late.AddShakeItem(5, new StoryboardShakeItem(3));
        // Color and shake have no key before time 5, so at time 0 they take their first key's
        // value rather than a blend.
        late.CalculateVisuals(0, out position, out target, out color, out shake);
        Assert.Equal(Color.White, color);
        Assert.Equal(3, shake);
    }

    [Fact]
    public void EveryCubeFaceIsLitFromOutside()
    {
        // The scary image is a cube's front face, lit by the effect's default lighting.
        OptimizedCube cube = new OptimizedCube(new CUBE_SETUP(1, 1, 1, 1), new Vector3(64, 36, 1), new Vector3(-64, -36, 0), 0, 0, 0, 0, 0);
        foreach (VertexPositionNormalTexture vertex in cube.Vertices())
            Assert.True(Vector3.Dot(vertex.Normal, vertex.Position - cube.Position) > 0, vertex.ToString());
    }

    [Fact]
    public void AStoryboardSoundPlaysOnItsFrameOnly()
    {
        // Playing a disposed sound fails, which shows whether the storyboard played it.
        SoundEffect sound = new SoundEffect(new byte[400], 22050, AudioChannels.Mono);
        sound.Dispose();
        Storyboard storyboard = new Storyboard(0);
        storyboard.AddSoundItem(12, new StoryboardSoundItem(sound));

        // Frames 11 and 13 must not touch the sound; frame 12 must play it and fail.
        storyboard.CheckSoundTriggers(11);
        storyboard.CheckSoundTriggers(13);
        Assert.ThrowsAny<Exception>(() => storyboard.CheckSoundTriggers(12));
    }

    [Fact]
    public void TheRightSequenceWinsAndTheChallengeLeavesAfterItsTransition()
    {
        GameRun.Play(WinScript);
    }

    static IEnumerable ToTheFirstScare()
    {
        yield return GameRun.NewGame();
        for (int sitNum = 1; sitNum <= 5; sitNum++)
            yield return GameRun.Choose(Buttons.A, sitNum);
        yield return GameRun.Until(() => GameRun.Top() is ScareMinigameScreen, 5);
        ScareMinigameScreen scare = (ScareMinigameScreen)GameRun.Top();
        yield return GameRun.Until(() => GameRun.Field<int>(scare, "m_time") >= 30);
    }

    IEnumerable WinScript(AvDu game)
    {
        yield return ToTheFirstScare();
        ScareMinigameScreen scare = (ScareMinigameScreen)GameRun.Top();
        // The prompts shown are the A, B and X textures, while the presses that win are
        // LeftShoulder, RightShoulder and LeftTrigger, in that order.
        Assert.Equal(new[] { EndOfLevelCreator.texA, EndOfLevelCreator.texB, EndOfLevelCreator.texX },
                     GameRun.Field<ScareChallenge>(scare, "m_scareChallenge").ButtonsTexture);

        yield return GameRun.Press(Buttons.LeftShoulder);
        yield return GameRun.Press(Buttons.RightShoulder);
        yield return GameRun.Press(Buttons.LeftTrigger);
        // The win marks the screen as exiting at once, yet five frames later it is still on top in
        // TransitionOff. The story returns only after that transition, at situation 5 with the
        // spare life kept.
        Assert.True(scare.IsExiting);
        yield return GameRun.Frames(5);
        Assert.Same(scare, GameRun.Top());
        Assert.Equal(ScreenState.TransitionOff, scare.ScreenState);

        yield return GameRun.Until(() => GameRun.Top() is GamePlayScreen);
        Assert.Equal(5, GameRun.SitNum());
        Assert.False(ScareChallengeManager.LifeLost);
    }

    [Fact]
    public void AWrongButtonCostsTheSpareLifeAndRunningOutOfTimeThenEndsTheStory()
    {
        GameRun.Play(LoseScript);
    }

    IEnumerable LoseScript(AvDu game)
    {
        yield return ToTheFirstScare();
        yield return GameRun.Press(Buttons.RightShoulder);
        // A wrong first press moves straight to situation 12, where GotoDeath1 also leads, and
        // spends the spare life.
        Assert.Equal(12, GameRun.SitNum());
        Assert.True(ScareChallengeManager.LifeLost);

        yield return GameRun.Until(() => GameRun.Top() is GamePlayScreen);
        yield return GameRun.Choose(Buttons.A, 5);
        yield return GameRun.Until(() => GameRun.Top() is ScareMinigameScreen, 5);
        // Back at the scare with the life already spent and no press made, time runs out and the
        // story reaches situation 13 within 200 frames.
        yield return GameRun.Until(() => GameRun.SitNum() == 13, 200);
    }
}
