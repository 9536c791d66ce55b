/*
 * Shows the press-start splash and prepares everything the main menu needs before handing over to
 * it. The constructor starts a GameLoader on its own thread and starts the menu music. Update
 * waits for Start or A on any of the four pads (B exits the game). It then runs the storage-device
 * selector and the container open as two asynchronous steps, polling each one across frames. When
 * a container is open, or storage has been given up through AvDu.Inst.StorageDeviceDiscarded, it
 * loads saved data and replaces itself with MainMenuScreen.
 */
using System;

using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Audio;
using System.Threading;

class IntroScreen : GameScreen
{
    #region Variables

    ContentManager contentIntro;
    ContentManager contentMenu;

    private double m_introStartTick = double.MaxValue;
    IAsyncResult m_storageDeviceRequestResult;
    bool m_warningPassed = false;
    private double m_timeOfWarningPass = 0;
    public bool m_loadingComplete = false;
    bool m_startWanted = false;

    GameLoader m_gameLoader;
    Thread m_gameLoaderThread;
    IAsyncResult m_openContainerRequestResult;
    bool m_containerOpenStarted = false;

    /// <summary>
    /// Written by whichever IsButtonPress call reports the press, then passed as the controlling
    /// player when the main menu is added.
    /// </summary>
    PlayerIndex controllingPlayer;

    #endregion

    public IntroScreen()
    {
        TransitionOnTime = TimeSpan.Zero;
        TransitionOffTime = TimeSpan.Zero;

        // The loader gets a reference to this screen and runs on a separate thread, so its work
        // overlaps the splash and the storage prompts instead of blocking Update.
        m_gameLoader = new GameLoader(this);
        m_gameLoaderThread = new Thread(m_gameLoader.LoadData);
        m_gameLoaderThread.Start();

        AvDu.Inst.PlayMusic("mainmenu");
    }

    public override void LoadContent()
    {
        // Created only when null, so a repeated LoadContent call reuses these managers; the five
        // AvDu managers below are replaced on every call.
        if (contentIntro == null)
            contentIntro = new ContentManager(AvDu.Inst.Services, "Content");
        if (contentMenu == null)
            contentMenu = new ContentManager(AvDu.Inst.Services, "Content");

        AvDu.Inst.contentImageNow = new ContentManager(AvDu.Inst.Services, "Content");
        AvDu.Inst.contentImageOptionX = new ContentManager(AvDu.Inst.Services, "Content");
        AvDu.Inst.contentImageOptionY = new ContentManager(AvDu.Inst.Services, "Content");
        AvDu.Inst.contentImageOptionA = new ContentManager(AvDu.Inst.Services, "Content");
        AvDu.Inst.contentImageOptionB = new ContentManager(AvDu.Inst.Services, "Content");

        AvDu.Inst.texIntro = contentIntro.Load<Texture2D>("Images\\SPLASHSCREEN_PRESS_START");
        AvDu.Inst.texMenu = contentMenu.Load<Texture2D>("Images\\SPLASHSCREEN_sans_items");
        AvDu.Inst.texMenuFee1 = contentMenu.Load<Texture2D>("Images\\curseurFEE_1");
        AvDu.Inst.texMenuFee2 = contentMenu.Load<Texture2D>("Images\\curseurFEE_2");

        AvDu.Inst.ResetElapsedTime();
    }

    public override void UnloadContent()
    {
    }

    protected virtual void OnCancel(PlayerIndex playerIndex)
    {
        ExitScreen();
    }

    protected void OnCancel(object sender, PlayerIndexEventArgs e)
    {
        OnCancel(e.PlayerIndex);
    }

    public override void Update(GameTime gameTime, InputState inputState, bool otherScreenHasFocus, bool coveredByOtherScreen)
    {
        base.Update(gameTime, inputState, otherScreenHasFocus, coveredByOtherScreen);

        if (m_warningPassed == false)
        {
            // A null player index accepts B from any pad, so any player can quit from the splash.
            if (inputState.IsButtonPress(Buttons.B, null))
            {
                AvDu.Inst.Exit();
            }
            // The || chain short-circuits, so the first match in order (player One Start, player
            // One A, player Two Start, ...) supplies controllingPlayer.
            if (inputState.IsButtonPress(Buttons.Start, PlayerIndex.One, out controllingPlayer) ||
                inputState.IsButtonPress(Buttons.A, PlayerIndex.One, out controllingPlayer) ||
                inputState.IsButtonPress(Buttons.Start, PlayerIndex.Two, out controllingPlayer) ||
                inputState.IsButtonPress(Buttons.A, PlayerIndex.Two, out controllingPlayer) ||
                inputState.IsButtonPress(Buttons.Start, PlayerIndex.Three, out controllingPlayer) ||
                inputState.IsButtonPress(Buttons.A, PlayerIndex.Three, out controllingPlayer) ||
                inputState.IsButtonPress(Buttons.Start, PlayerIndex.Four, out controllingPlayer) ||
                inputState.IsButtonPress(Buttons.A, PlayerIndex.Four, out controllingPlayer))
            {
                m_timeOfWarningPass = gameTime.TotalGameTime.TotalMilliseconds;
                m_warningPassed = true;
            }
        }

        // Asks for the selector once: only with no request pending, no device chosen and storage
        // not yet given up. If BeginShowSelector throws, the request stays null and the whole
        // Update returns, so the same call is retried on the next frame.
        if (m_warningPassed == true && m_storageDeviceRequestResult == null && AvDu.Inst.StorageDevice == null && AvDu.Inst.StorageDeviceDiscarded == false && !Guide.IsVisible)
        {
            try
            {
                m_storageDeviceRequestResult = StorageDevice.BeginShowSelector(null, null);
            }
            catch
            {
                return;
            }
            
        }

        // Finishes the selector only after the async call completes. A null or disconnected
        // device, or any exception, marks storage as discarded so the flow continues without
        // saving.
        if (m_storageDeviceRequestResult != null && m_storageDeviceRequestResult.IsCompleted == true && m_containerOpenStarted == false)
        {
            try
            {
                AvDu.Inst.StorageDevice = StorageDevice.EndShowSelector(m_storageDeviceRequestResult);
                if (AvDu.Inst.StorageDevice != null && AvDu.Inst.StorageDevice.IsConnected)
                {
                    m_openContainerRequestResult = AvDu.Inst.StorageDevice.BeginOpenContainer(AvDu.CONTAINER_NAME, null, null);
                    m_containerOpenStarted = true;
                }
                else
                {
                    AvDu.Inst.StorageDeviceDiscarded = true;
                }
            }
            catch
            {
                AvDu.Inst.StorageDeviceDiscarded = true;
            }

            // Clearing the result makes EndShowSelector run exactly once. Because StorageDevice is
            // now set or StorageDeviceDiscarded is true, the request above is not reissued.
            m_storageDeviceRequestResult = null;
        }

        // Second async step: the device is checked again because it may have been disconnected
        // while the container was opening. A null container counts as failure, like an exception
        // does.
        if (m_openContainerRequestResult != null && m_openContainerRequestResult.IsCompleted == true)
        {
            try
            {
                if (AvDu.Inst.StorageDevice != null && AvDu.Inst.StorageDevice.IsConnected)
                {
                    AvDu.Inst.StorageContainer = AvDu.Inst.StorageDevice.EndOpenContainer(m_openContainerRequestResult);
                    if (AvDu.Inst.StorageContainer == null)
                    {
                        AvDu.Inst.StorageDeviceDiscarded = true;
                    }
                }
                else
                {
                    AvDu.Inst.StorageDeviceDiscarded = true;
                }

            }
            catch
            {
                AvDu.Inst.StorageDeviceDiscarded = true;
            }

            m_openContainerRequestResult = null;
        }

        if (m_warningPassed == true)
        {
            // Reached with either a usable container or discarded storage, so savedData.Load runs
            // in both cases. It must come before the menu is built, because the MainMenuScreen
            // constructor reads savedData.
            if (AvDu.Inst.StorageContainer != null || AvDu.Inst.StorageDeviceDiscarded == true)
            {
                AvDu.Inst.savedData = new SavedData();
                AvDu.Inst.savedData.Load();
                ScreenManager.AddScreen(new MainMenuScreen(AvDu.Inst.texMenu, AvDu.Inst.texIntro), controllingPlayer);
                ScreenManager.RemoveScreen(this);
            }
        }
    }

    public override void Draw(GameTime gameTime)
    {
        AvDu.Inst.GraphicsDevice.Clear(Color.Black);

        AvDu.Inst.SpriteBatch.Begin();

        AvDu.Inst.SpriteBatch.Draw(AvDu.Inst.texIntro, new Rectangle(0, 0, 1280, 720), Color.White);

        AvDu.Inst.SpriteBatch.End();

        // Blocks the calling thread for 15 ms on every draw of the splash.
        Thread.Sleep(15);
    }
}
