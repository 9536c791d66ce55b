/*
 * Keeps the stack of game screens, updating them top-down each frame so only the topmost active
 * screen receives input and lower ones learn they are covered, then drawing them bottom-up.
 * Screens are added and removed through AddScreen and RemoveScreen, which load and unload their
 * content.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

    public class ScreenManager
    {
        private bool traceEnabled = false;

        public bool TraceEnabled
        {
            get { return traceEnabled; }
            set { traceEnabled = value; }
        }

        List<GameScreen> screens = new List<GameScreen>();
        /// <summary>
        /// Snapshot of screens for one Update pass, so screens added during the pass wait until the
        /// next frame.
        /// </summary>
        List<GameScreen> screensToUpdate = new List<GameScreen>();
        InputState input = new InputState();
        /// <summary>
        /// Time of the latest Update, kept for other code to read.
        /// </summary>
        public GameTime gameTimeOfUpdate;
        public ScreenManager()
        {
            foreach (GameScreen screen in screens)
                screen.LoadContent();
        }
        protected void UnloadContent()
        {
            foreach (GameScreen screen in screens)
            {
                screen.UnloadContent();
            }
        }
        public void Update(GameTime gameTime)
        {
            gameTimeOfUpdate = gameTime;

            // Read the keyboard and gamepad.
            input.Update();

            screensToUpdate.Clear();
            foreach (GameScreen screen in screens)
                screensToUpdate.Add(screen);

            // When the game window is inactive, no screen receives input this frame.
            bool otherScreenHasFocus = !AvDu.Inst.IsActive;
            bool coveredByOtherScreen = false;
            // Loop as long as there are screens waiting to be updated.
            while (screensToUpdate.Count > 0)
            {
                // Pop the topmost screen off the waiting list.
                GameScreen screen = screensToUpdate[screensToUpdate.Count - 1];

                screensToUpdate.RemoveAt(screensToUpdate.Count - 1);
                // Update the screen.
                screen.Update(gameTime, input, otherScreenHasFocus, coveredByOtherScreen);

                // TransitionOff and Hidden screens are still updated but never get input or cover
                // those beneath.
                if (screen.ScreenState == ScreenState.TransitionOn ||
                    screen.ScreenState == ScreenState.Active)
                {
                    // If this is the first active screen we came across,
                    // give it a chance to handle input.
                    if (!otherScreenHasFocus)
                    {
                        screen.HandleInput(input);

                        otherScreenHasFocus = true;
                    }

                    // If this is an active non-popup, inform any subsequent
                    // screens that they are covered by it.
                    if (!screen.IsPopup)
                        coveredByOtherScreen = true;
                }
            }

            // Print debug trace?
            if (traceEnabled)
                TraceScreens();
        }
        void TraceScreens()
        {
            List<string> screenNames = new List<string>();

            foreach (GameScreen screen in screens)
                screenNames.Add(screen.GetType().Name);
        }
        /// <summary>
        /// Draws bottom to top so later screens paint over earlier ones; hidden screens are
        /// skipped.
        /// </summary>
        public void Draw(GameTime gameTime)
        {
            foreach (GameScreen screen in screens)
            {
                if (screen.ScreenState == ScreenState.Hidden)
                    continue;
                screen.Draw(gameTime);
            }
        }
        /// <summary>
        /// Wires the screen to this manager and loads its content before it joins the top of the
        /// stack.
        /// </summary>
        public void AddScreen(GameScreen screen, PlayerIndex? controllingPlayer)
        {
            screen.ControllingPlayer = controllingPlayer;
            screen.ScreenManager = this;
            screen.IsExiting = false;
            screen.LoadContent();
            screens.Add(screen);
        }
        public void RemoveScreen(GameScreen screen)
        {
            screen.UnloadContent();
            screens.Remove(screen);
            // Also dropped from the pending list, so a screen removed mid-update is not updated
            // later in the same pass.
            screensToUpdate.Remove(screen);
        }
        public GameScreen[] GetScreens()
        {
            return screens.ToArray();
        }
        public void FadeBackBufferToBlack(int alpha)
        {
            Viewport viewport = AvDu.Inst.GraphicsDevice.Viewport;

            AvDu.Inst.SpriteBatch.Begin();
            // The (byte) cast wraps values outside 0–255, so 256 becomes 0; callers clamp first.
            AvDu.Inst.SpriteBatch.Draw(AvDu.Inst.texBlank, new Rectangle(0, 0, viewport.Width, viewport.Height), new Color(0, 0, 0, (int)(byte)alpha));
            AvDu.Inst.SpriteBatch.End();
        }
    }
