#region Using Statements
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
#endregion

namespace GrandClassMelee
{
    /// <summary>
    /// The loading screen coordinates transitions between the menu system and the
    /// game itself. Normally one screen will transition off at the same time as
    /// the next screen is transitioning on, but for larger transitions that can
    /// take a longer time to load their data, we want the menu system to be entirely
    /// gone before we start loading the game. This is done as follows:
    /// 
    /// - Tell all the existing screens to transition off.
    /// - Activate a loading screen, which will transition on at the same time.
    /// - The loading screen watches the state of the previous screens.
    /// - When it sees they have finished transitioning off, it activates the real
    ///   next screen, which may take a long time to load its data. The loading
    ///   screen will be the only thing displayed while this load is taking place.
    /// </summary>
    class LoadingScreen : GameScreen
    {

        #region Fields

        /// <summary>
        /// When true, the message is drawn, and in trial mode there is also a forced wait.
        /// </summary>
        bool loadingIsSlow;
        bool otherScreensAreGone;
        string message;
        int timePassed;
        /// <summary>
        /// Minimum display timer; the next screens load only once it reaches 3000 ms.
        /// </summary>
        int waitTimer;
        Texture2D image;

        GameScreen[] screensToLoad;

        #endregion

        #region Initialization

        /// <summary>
        /// Outside a trial, or when loading is fast, the timer starts at 3000, so the only wait is
        /// for the old screens to finish leaving.
        /// </summary>
        private LoadingScreen(ScreenManager screenManager, bool loadingIsSlow,
                              GameScreen[] screensToLoad)
        {
            this.loadingIsSlow = loadingIsSlow;
            this.screensToLoad = screensToLoad;

            //when the game is not a trial, we do not want to wait for the loadingScreen to finish.
            if (!loadingIsSlow || !screenManager.IsTrial)
                waitTimer = 3000;

            //cannot use ImageManager because it has not been declared yet.
            image = screenManager.Game.Content.Load<Texture2D>("Images/Menu/ControlsLoading");
            message = "Loading.";

            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        /// <summary>
        /// Activates the loading screen.
        /// </summary>
        public static void Load(ScreenManager screenManager, bool loadingIsSlow,
                                PlayerIndex? controllingPlayer,
                                params GameScreen[] screensToLoad)
        {
            // Tell all the current screens to transition off.
            foreach (GameScreen screen in screenManager.GetScreens())
                screen.ExitScreen();
            
            // Create and activate the loading screen.
            LoadingScreen loadingScreen = new LoadingScreen(screenManager,
                                                            loadingIsSlow,
                                                            screensToLoad);

            // The loading screen is added after every existing screen has been told to exit, so it
            // ends up as the only remaining screen.
            screenManager.AddScreen(loadingScreen, controllingPlayer);
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Updates the loading screen.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            timePassed += gameTime.ElapsedGameTime.Milliseconds;
            waitTimer += gameTime.ElapsedGameTime.Milliseconds;
            // The checks run in ascending order, so the last threshold passed decides the text;
            // one dot is added every 100 ms and the cycle restarts after 500 ms.
            if (timePassed > 100)
                message = "Loading.";
            if (timePassed > 200)
                message = "Loading..";
            if (timePassed > 300)
                message = "Loading...";
            if (timePassed > 400)
                message = "Loading....";
            if (timePassed > 500)
            {
                timePassed = 0;
                message = "Loading";
            }
            // If all the previous screens have finished transitioning
            // off, it is time to actually perform the load.
            if (otherScreensAreGone && 
                waitTimer >= 3000)
            {
                // This screen removes itself before the targets are added, so it is never drawn
                // again once they appear.
                ScreenManager.RemoveScreen(this);

                foreach (GameScreen screen in screensToLoad)
                {
                    // Null entries in the target list are skipped, which lets callers pass
                    // optional screens.
                    if (screen != null)
                    {
                        ScreenManager.AddScreen(screen, ControllingPlayer);
                    }
                }
                // Once the load has finished, we use ResetElapsedTime to tell
                // the  game's timing mechanism that we have just finished a very
                // long frame, and that it should not try to catch up.
                ScreenManager.Game.ResetElapsedTime();
            }
        }


        /// <summary>
        /// Draws the loading screen.
        /// </summary>
        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // If we are the only active screen, that means all the previous screens
            // must have finished transitioning off. We check for this in the Draw
            // method, rather than in Update, because it isn't enough just for the
            // screens to be gone: in order for the transition to look good we must
            // have actually drawn a frame without them before we perform the load.
            if ((ScreenState == ScreenState.Active) &&
                (ScreenManager.GetScreens().Length == 1))
            {
                // This flag is set only here, after a frame has been drawn with this screen alone,
                // so Update cannot load before that frame is shown.
                otherScreensAreGone = true;
            }
            // The gameplay screen takes a while to load, so we display a loading
            // message while that is going on, but the menus load very quickly, and
            // it would look silly if we flashed this up for just a fraction of a
            // second while returning from the game to the menus. This parameter
            // tells us how long the loading is going to take, so we know whether
            // to bother drawing the message.
            if ((loadingIsSlow))
            {
                SpriteFont font = ScreenManager.Font;
                Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
                Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
                Rectangle screen = viewport.Bounds;
                Color color = new Color(255, 255, 255, (int)TransitionAlpha);
                // The text is measured with all four dots so its position stays fixed while the
                // dots animate.
                Vector2 textSize = font.MeasureString("Loading....");
                // The text is anchored near the bottom right, inset by two and a half times the
                // text size.
                Vector2 textPosition = (viewportSize - textSize*2.5f);

                spriteBatch.Begin();

                if(ScreenManager.IsTrial)
                    spriteBatch.Draw(image, screen, color);

                spriteBatch.DrawString(font, message, textPosition, color);

                spriteBatch.End();
            }
        }
        /// <summary>
        /// Pressing select skips the minimum wait, but the load still waits for the old screens to
        /// finish leaving.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            PlayerIndex whatever;
            if (input.IsMenuSelect(null, out whatever))
                waitTimer = 3000;
            base.HandleInput(input);
        }
        #endregion
    }
}
