/*
 * Drives both minigame screens through scripted runs and checks which story situation each outcome
 * hands back. Each script is an iterator passed to GameRun.Play, and its yielded values pace the
 * run. Between yields, the scripts set private screen fields by name to move the hero or the
 * enemies, so a renamed field fails at run time rather than at compile time.
 */
using System;
using System.Collections;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

public class MinigameTests
{
    [Fact]
    public void RectanglesIntersectOnlyWhenTheyOverlap()
    {
        // The box spans 10 to 30 on both axes. A 1-unit overlap at the corner (29 to 34) counts,
        // and so does a box inside it. Boxes that only share an edge, at x 30 or at y 10, do not.
        RectangleF box = new RectangleF(10, 10, 20, 20);
        Assert.True(box.Intersects(new RectangleF(29, 29, 5, 5)));
        Assert.True(box.Intersects(new RectangleF(15, 15, 2, 2)));
        Assert.False(box.Intersects(new RectangleF(30, 10, 5, 5)));
        Assert.False(box.Intersects(new RectangleF(10, -5, 5, 15)));
        Assert.False(box.Intersects(new RectangleF(50, 50, 5, 5)));
    }

    [Fact]
    public void Minigame2IsLostOnAnEnemyAndWonAfter2000FramesWithoutAHit()
    {
        GameRun.Play(Minigame2Script);
    }

    /// <summary>
    /// Puts every enemy at the position, standing still.
    /// </summary>
    static void PlaceEnemies(Minigame2Screen minigame, Vector2 position)
    {
        foreach (string name in new[] { "m_enn1", "m_enn2" })
        {
            Array enemies = GameRun.Field<Array>(minigame, name);
            for (int i = 0; i < enemies.Length; i++)
            {
                object enemy = enemies.GetValue(i);
                enemy.GetType().GetField("Position").SetValue(enemy, position);
                enemy.GetType().GetField("Speed").SetValue(enemy, 0f);
                // GetValue returns a boxed copy when the element is a struct, so the edited copy
                // must be stored back or the array keeps the old position and speed.
                enemies.SetValue(enemy, i);
            }
        }
    }

    IEnumerable Minigame2Script(AvDu game)
    {
        yield return GameRun.PressAAt(10);
        yield return GameRun.Until(() => GameRun.Top() is Minigame2Screen, 60);
        PlaceEnemies((Minigame2Screen)GameRun.Top(), new Vector2(250, 360));
        // With the enemies parked at (250, 360), the run is lost within five frames and the story
        // resumes at situation 21.
        yield return GameRun.Until(() => GameRun.Top() is GamePlayScreen, 5);
        Assert.Equal(21, GameRun.SitNum());

        yield return GameRun.Press(Buttons.A);
        yield return GameRun.Until(() => GameRun.Top() is Minigame2Screen, 60);
        PlaceEnemies((Minigame2Screen)GameRun.Top(), new Vector2(5000, 360));
        int frames = 0;
        // The predicate bumps frames on every check, so it counts how long the screen stays up.
        // With the enemies out of reach at x 5000, the win must come at 2000 frames, give or take
        // five.
        yield return GameRun.Until(() => ++frames > 0 && GameRun.Top() is GamePlayScreen, 2100);
        Assert.InRange(frames, 1995, 2005);
        Assert.Equal(11, GameRun.SitNum());
    }

    [Fact]
    public void Minigame1WalkerStopsAtWallsLosesOnAnEnemyAndWinsAtTheTopAndTheShipAtTheBottom()
    {
        GameRun.Play(Minigame1Script);
    }

    IEnumerable Minigame1Script(AvDu game)
    {
        yield return GameRun.PressAAt(20);
        yield return GameRun.Until(() => GameRun.Top() is Minigame1Screen, 60);
        Minigame1Screen minigame = (Minigame1Screen)GameRun.Top();

        // Right from the start, the wall at x 1112 stops the walker's 46-wide box.
        GameRun.Stick(1, 0);
        yield return GameRun.Frames(60);
        GameRun.Stick(0, 0);
        Assert.InRange(GameRun.Field<Vector2>(minigame, "heroPos").X, 1078, 1089);

        // Moving the hero onto the first enemy's position forces a loss, which hands back
        // situation 25.
        GameRun.SetField(minigame, "heroPos", GameRun.Field<Vector2>(minigame, "enn1Pos"));
        yield return GameRun.Until(() => GameRun.Top() is GamePlayScreen, 5);
        Assert.Equal(25, GameRun.SitNum());

        yield return GameRun.Press(Buttons.A);
        yield return GameRun.Until(() => GameRun.Top() is Minigame1Screen, 60);
        GameRun.SetField(GameRun.Top(), "heroPos", new Vector2(700, 110));
        // Holding the stick at (0, 1) from y 110 reaches the top within ten frames and wins,
        // giving situation 23.
        GameRun.Stick(0, 1);
        yield return GameRun.Until(() => GameRun.Top() is GamePlayScreen, 10);
        GameRun.Stick(0, 0);
        Assert.Equal(23, GameRun.SitNum());

        game.ScreenManager.RemoveScreen(GameRun.Story());
        // A ship run is built directly, with the story screen taken off first. The hero starts at
        // y 4090 and the stick is held at (0, -1) to reach the bottom. The 24 passed here is the
        // situation the win must hand back.
        Minigame1Screen ship = new Minigame1Screen(PlayerIndex.One, true, 24, 25);
        game.ScreenManager.AddScreen(ship, PlayerIndex.One);
        GameRun.SetField(ship, "heroPos", new Vector2(760, 4090));
        GameRun.Stick(0, -1);
        yield return GameRun.Until(() => GameRun.Top() is GamePlayScreen, 10);
        GameRun.Stick(0, 0);
        Assert.Equal(24, GameRun.SitNum());
    }
}
