/*
 * Loads the scare minigame's images and sounds into shared static fields. It also builds
 * EndOfLevelManager objects, each pairing one of six scare images with a freshly built camera and
 * color storyboard. InitializeContent must run before any builder or sound field is used, because
 * the fields stay null until then. RandomScary and the Centered_Scary methods differ only in which
 * image they pick, and all of them share the keyframes laid out in CenteredScaryStoryboard.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

/// <summary>
/// Wraps one Color so it can be added to a Storyboard as a color keyframe.
/// </summary>
public class StoryboardColorItem
{
    public Color Color;
    public StoryboardColorItem(Color color)
    {
        Color = color;
    }
}
/// <summary>
/// Pairs the image to show with the storyboard that drives the camera and overlay.
/// ScareMinigameScreen builds its image cube from Tex and samples Storyboard every frame.
/// </summary>
public class EndOfLevelManager
{
    public Texture2D Tex;
    public Storyboard Storyboard;


    public EndOfLevelManager(Texture2D tex, Storyboard storyboard)
    {
        Tex = tex;
        Storyboard = storyboard;
    }
}

public class EndOfLevelCreator
{
    static Texture2D texScary1;
    static Texture2D texScary2;
    static Texture2D texScary3;
    static Texture2D texScary4;
    static Texture2D texScary5;
    static Texture2D texScary6;
    public static Texture2D texA;
    public static Texture2D texB;
    public static Texture2D texX;
    public static Texture2D texY;

    public static SoundEffect seScary;
    public static SoundEffect seCheering;
    public static SoundEffect seGun1;
    public static SoundEffect seGun2;
    public static SoundEffect seGun3;
    public static SoundEffect seGun4;
    public static SoundEffect seDeath1;
    public static SoundEffect seDeath2;

    /// <summary>
    /// The ContentManager is not kept, so nothing can unload these assets through it. The static
    /// fields keep them for every later scare screen.
    /// </summary>
    public static void InitializeContent()
    {
        ContentManager cm = new ContentManager(AvDu.Inst.Services, "Content");

        texScary1 = cm.Load<Texture2D>("MiniGameScare\\scary1");
        texScary2 = cm.Load<Texture2D>("MiniGameScare\\scary2");
        texScary3 = cm.Load<Texture2D>("MiniGameScare\\scary3");
        texScary4 = cm.Load<Texture2D>("MiniGameScare\\scary4");
        texScary5 = cm.Load<Texture2D>("MiniGameScare\\scary5");
        texScary6 = cm.Load<Texture2D>("MiniGameScare\\scary6");
        texA = cm.Load<Texture2D>("MiniGameScare\\A");
        texB = cm.Load<Texture2D>("MiniGameScare\\B");
        texX = cm.Load<Texture2D>("MiniGameScare\\X");
        texY = cm.Load<Texture2D>("MiniGameScare\\Y");

        seScary = cm.Load<SoundEffect>("MiniGameScare\\multiplayerScary");
        seCheering = cm.Load<SoundEffect>("MiniGameScare\\Cheering");

        seGun1 = cm.Load<SoundEffect>("MiniGameScare\\gun1");
        seGun2 = cm.Load<SoundEffect>("MiniGameScare\\gun2");
        seGun3 = cm.Load<SoundEffect>("MiniGameScare\\gun3");
        seGun4 = cm.Load<SoundEffect>("MiniGameScare\\gun4");

        seDeath1 = cm.Load<SoundEffect>("MiniGameScare\\death1");
        seDeath2 = cm.Load<SoundEffect>("MiniGameScare\\death2");
    }

    /// <summary>
    /// Picks an image by the value of MathH.RandomInt(1, 6). Any value outside 1 to 6 falls through
    /// to the sixth image, so a manager is always returned.
    /// </summary>
    public static EndOfLevelManager RandomScary()
    {
        int rand = MathH.RandomInt(1, 6);
        if (rand == 1)
            return Centered_Scary1();
        if (rand == 2)
            return Centered_Scary2();
        if (rand == 3)
            return Centered_Scary3();
        if (rand == 4)
            return Centered_Scary4();
        if (rand == 5)
            return Centered_Scary5();
        if (rand == 6)
            return Centered_Scary6();

        return Centered_Scary6();

    }

    /// <summary>
    /// Each builder makes its own Storyboard through CenteredScaryStoryboard, so managers never
    /// share storyboard state.
    /// </summary>
    public static EndOfLevelManager Centered_Scary1()
    {
        return new EndOfLevelManager(texScary1, CenteredScaryStoryboard());
    }
    public static EndOfLevelManager Centered_Scary2()
    {
        return new EndOfLevelManager(texScary2, CenteredScaryStoryboard());
    }
    public static EndOfLevelManager Centered_Scary3()
    {
        return new EndOfLevelManager(texScary3, CenteredScaryStoryboard());
    }
    public static EndOfLevelManager Centered_Scary4()
    {
        return new EndOfLevelManager(texScary4, CenteredScaryStoryboard());
    }
    public static EndOfLevelManager Centered_Scary5()
    {
        return new EndOfLevelManager(texScary5, CenteredScaryStoryboard());
    }
    public static EndOfLevelManager Centered_Scary6()
    {
        return new EndOfLevelManager(texScary6, CenteredScaryStoryboard());
    }

    /// <summary>
    /// Keyframe times are in the same ticks as the screen's m_time, which advances once per
    /// HandleInput call.
    /// </summary>
    static Storyboard CenteredScaryStoryboard()
    {
        Storyboard storyboard = new Storyboard(0);
        // The camera moves in along z from -102 to -85 by tick 18, then back out to -110 by tick
        // 20.
        storyboard.AddCameraItem(0, new StoryboardCameraItem(new Vector3(0, 0, -102), new Vector2(0, 0)));
        storyboard.AddCameraItem(18, new StoryboardCameraItem(new Vector3(0, 0, -85), new Vector2(0, 0)));
        storyboard.AddCameraItem(20, new StoryboardCameraItem(new Vector3(0, 0, -110), new Vector2(0, 0)));

        // The overlay goes from none at tick 0 to solid black at 5, to black with alpha 200 at 8,
        // to full white at 12 and to transparent white at 20. All of this happens before the
        // button prompts begin at tick 30.
        storyboard.AddColorItem(0, new StoryboardColorItem(Color.Transparent));
        storyboard.AddColorItem(5, new StoryboardColorItem(Color.Black));
        storyboard.AddColorItem(8, new StoryboardColorItem(Color.FromNonPremultiplied(0, 0, 0, 200)));
        storyboard.AddColorItem(12, new StoryboardColorItem(Color.White));
        storyboard.AddColorItem(20, new StoryboardColorItem(Color.FromNonPremultiplied(255, 255, 255, 0)));
        return storyboard;
    }
}
