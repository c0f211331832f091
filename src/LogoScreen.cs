using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GrandClassMelee
{
    /// <summary>
    /// Splash screen shown first, when the game starts. It shows the Zalnoro logo for three
    /// seconds, or until a select or cancel press, then moves on to the main menu.
    /// </summary>
    class LogoScreen : GameScreen
    {
        #region Fields

        Texture2D logo;

        /// <summary>
        /// Milliseconds since the screen was added. The main menu is loaded once it reaches 3000.
        /// </summary>
        int timePassed;

        #endregion

        #region Initialization

        /// <summary>
        /// Constructor.
        /// </summary>
        public LogoScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(1.0);
            TransitionOffTime = TimeSpan.FromSeconds(1.0);
        }


        /// <summary>
        /// Loads the logo. This screen is added before the game initializes, so this runs before
        /// the ImageManager has loaded its textures; the logo comes from Game.Content.
        /// </summary>
        public override void LoadContent()
        {
            logo = ScreenManager.Game.Content.Load<Texture2D>("Images/Menu/zalnoro");

            base.LoadContent();
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// After three seconds the menu music starts and the loading screen takes the game to the
        /// background and main menu, telling this screen to exit. IsExiting keeps this from
        /// running again while the logo fades out.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            timePassed += gameTime.ElapsedGameTime.Milliseconds;

            if (timePassed >= 3000 && !IsExiting)
            {
                MusicManager.ChangeSong(GameMusic.Menu1);

                LoadingScreen.Load(ScreenManager, false, null, new BackgroundScreen(), new MainMenuScreen());
            }

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }


        /// <summary>
        /// Draws the logo across the viewport, fading in and out with TransitionAlpha.
        /// </summary>
        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            Rectangle screen = ScreenManager.GraphicsDevice.Viewport.Bounds;
            Color color = Color.White;
            color.A = TransitionAlpha;
            spriteBatch.Draw(logo, screen, color);

            spriteBatch.End();
        }


        /// <summary>
        /// A select or cancel press skips the rest of the wait.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;
            if (input.IsMenuSelect(null, out playerIndex) || input.IsMenuCancel(null, out playerIndex))
                timePassed = 3000;

            base.HandleInput(input);
        }

        #endregion
    }
}
