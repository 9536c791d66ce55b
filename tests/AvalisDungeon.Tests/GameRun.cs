using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as Program does, on the test's thread, with a script that a game component steps
/// once a frame: `yield return null` waits for the next frame, and a yielded IEnumerable runs
/// inside. Pad one is a virtual SDL game controller in the same process.
/// </summary>
static class GameRun
{
    const string SDL = "libSDL2-2.0.so.0";
    [DllImport(SDL)] static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
    [DllImport(SDL)] static extern IntPtr SDL_JoystickOpen(int deviceIndex);
    [DllImport(SDL)] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
    [DllImport(SDL)] static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);

    static IntPtr s_pad;

    /// <summary>
    /// A fresh save folder for each run unless the test names one.
    /// </summary>
    public static void Play(Func<AvDu, IEnumerable> script, string saveFolder = null)
    {
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", saveFolder ?? NewSaveFolder());
        Guide.SimulateTrialMode = true;
        try
        {
            using (AvDu game = new AvDu())
            {
                s_pad = SDL_JoystickOpen(SDL_JoystickAttachVirtual(1, 6, 15, 0));
                Hold(Buttons.LeftTrigger, false);
                Hold(Buttons.RightTrigger, false);
                game.IsFixedTimeStep = false;
                game.Components.Add(new Driver(game, script(game)));
                game.Run();
            }
        }
        finally
        {
            // MonoGame 3.8.3 expects one game a process: it queues the disposed game's GL context
            // for deletion by the next game's loop, after its display is gone (a crash), and it
            // shuts OpenAL down without marking sound as uninitialised. Dropping the context (a
            // small leak) and clearing the mark lets the tests run one game after another.
            ((List<IntPtr>)typeof(GraphicsDevice).GetField("_disposeContexts", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
            FieldInfo soundState = typeof(SoundEffect).GetField("_systemState", BindingFlags.Static | BindingFlags.NonPublic);
            soundState.SetValue(null, Enum.ToObject(soundState.FieldType, 0));
        }
    }

    public static string NewSaveFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), "avdu-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    public static void Hold(Buttons button, bool down)
    {
        switch (button)
        {
            case Buttons.LeftTrigger: SDL_JoystickSetVirtualAxis(s_pad, 4, down ? short.MaxValue : short.MinValue); return;
            case Buttons.RightTrigger: SDL_JoystickSetVirtualAxis(s_pad, 5, down ? short.MaxValue : short.MinValue); return;
        }
        int[] sdlButtons = { (int)Buttons.A, (int)Buttons.B, (int)Buttons.X, (int)Buttons.Y, (int)Buttons.Back, (int)Buttons.BigButton,
                             (int)Buttons.Start, (int)Buttons.LeftStick, (int)Buttons.RightStick, (int)Buttons.LeftShoulder,
                             (int)Buttons.RightShoulder, (int)Buttons.DPadUp, (int)Buttons.DPadDown, (int)Buttons.DPadLeft, (int)Buttons.DPadRight };
        SDL_JoystickSetVirtualButton(s_pad, Array.IndexOf(sdlButtons, (int)button), (byte)(down ? 1 : 0));
    }

    /// <summary>
    /// Left stick, x and y from -1 to 1, y up.
    /// </summary>
    public static void Stick(float x, float y)
    {
        SDL_JoystickSetVirtualAxis(s_pad, 0, (short)(x * short.MaxValue));
        SDL_JoystickSetVirtualAxis(s_pad, 1, (short)(-y * short.MaxValue));
    }

    /// <summary>
    /// Down for one frame's Update, then up.
    /// </summary>
    public static IEnumerable Press(Buttons button)
    {
        Hold(button, true);
        yield return null;
        Hold(button, false);
        yield return null;
    }

    public static IEnumerable Frames(int count)
    {
        for (int i = 0; i < count; i++)
            yield return null;
    }

    public static IEnumerable Until(Func<bool> condition, int maxFrames = 3000)
    {
        for (int i = 0; !condition(); i++)
        {
            if (i >= maxFrames)
                throw new TimeoutException("condition not met in " + maxFrames + " frames");
            yield return null;
        }
    }

    public static GameScreen Top()
    {
        GameScreen[] screens = AvDu.Inst.ScreenManager.GetScreens();
        return screens[screens.Length - 1];
    }

    /// <summary>
    /// Start on the press-start screen, then on to the main menu.
    /// </summary>
    public static IEnumerable ToMainMenu()
    {
        yield return Until(() => Top() is IntroScreen);
        yield return Press(Buttons.A);
        yield return Until(() => Top() is MainMenuScreen && Top().ScreenState == ScreenState.Active);
    }

    /// <summary>
    /// From the main menu, New Game, on to the story's first situation.
    /// </summary>
    public static IEnumerable NewGame()
    {
        yield return ToMainMenu();
        yield return Press(Buttons.A);
        yield return Until(() => Top() is GamePlayScreen);
    }

    /// <summary>
    /// Stacks the story at a situation, as the menu's startGame does.
    /// </summary>
    public static void StartStoryAt(int sitNum)
    {
        AvDu.Inst.ScreenManager.AddScreen(new GamePlayScreen(sitNum, PlayerIndex.One), PlayerIndex.One);
    }

    /// <summary>
    /// From the main menu, the story at sitNum, and A pressed there.
    /// </summary>
    public static IEnumerable PressAAt(int sitNum)
    {
        yield return ToMainMenu();
        StartStoryAt(sitNum);
        yield return Press(Buttons.A);
    }

    /// <summary>
    /// True when the game ends itself before the script and 300 more frames are over.
    /// </summary>
    public static bool Exits(Func<AvDu, IEnumerable> script)
    {
        bool scriptEnded = false;
        Play(game => ThenEnd(script(game), () => scriptEnded = true));
        return !scriptEnded;
    }

    static IEnumerable ThenEnd(IEnumerable script, Action end)
    {
        yield return script;
        yield return Frames(300);
        end();
    }

    /// <summary>
    /// Presses a choice and waits for the fade to bring the story to situation sitNum.
    /// </summary>
    public static IEnumerable Choose(Buttons button, int sitNum)
    {
        yield return Press(button);
        yield return Until(() => SitNum() == sitNum, 60);
    }

    public static int SitNum()
    {
        return Field<int>(Story(), "m_sitNum");
    }

    public static GamePlayScreen Story()
    {
        return (GamePlayScreen)Array.Find(AvDu.Inst.ScreenManager.GetScreens(), screen => screen is GamePlayScreen);
    }

    public static T Field<T>(object owner, string name)
    {
        return (T)FieldInfo(owner, name).GetValue(owner);
    }

    public static void SetField(object owner, string name, object value)
    {
        FieldInfo(owner, name).SetValue(owner, value);
    }

    static FieldInfo FieldInfo(object owner, string name)
    {
        return owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
    }

    class Driver : GameComponent
    {
        readonly Stack<IEnumerator> m_steps = new Stack<IEnumerator>();

        public Driver(Game game, IEnumerable script) : base(game)
        {
            m_steps.Push(script.GetEnumerator());
        }

        public override void Update(GameTime gameTime)
        {
            while (m_steps.Count > 0)
            {
                IEnumerator step = m_steps.Peek();
                if (!step.MoveNext())
                    m_steps.Pop();
                else if (step.Current is IEnumerable nested)
                    m_steps.Push(nested.GetEnumerator());
                else
                    return;
            }
            Game.Exit();
        }
    }
}
