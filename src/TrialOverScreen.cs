using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace GrandClassMelee
{
    /// <summary>
    /// Screen shown when the trial is over, offering the purchase of the game.
    /// </summary>
    internal class TrialOverScreen : GameScreen
    {

        #region Fields

        /// <summary>
        /// This screen has its own content manager, apart from Game.Content.
        /// </summary>
        ContentManager content;
        Texture2D image;
        #endregion

        #region Initialization


        /// <summary>
        /// Constructor.
        /// </summary>
        public TrialOverScreen()
        {
            // Set up the screen.
            IsPopup = false;
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }


        /// <summary>
        /// Load graphics content for the game.
        /// </summary>
        public override void LoadContent()
        {
            // The manager is kept if it already exists, so loading again reuses it.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            // Load the Textures.
            image = content.Load<Texture2D>("Images/Menu/Trial");

            // Continue otherwise...
            base.LoadContent();
        }

        #endregion
        #region Update and Draw

        /// <summary>
        /// Once the game is bought, the trial screen replaces itself with a new match. IsActive
        /// keeps this from firing while covered by, for example, the marketplace dialog.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // If we're no longer in trial mode...
            if (!ScreenManager.IsTrial && IsActive)
            {
                // Add the next Character Screen.
                ScreenManager.AddScreen(new NextCharacterMenuScreen(), null);
                // Exit this screen.
                ExitScreen();
            }

            // Call the update method.
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        /// <summary>
        /// Alpha follows TransitionAlpha, so the image fades in over 1.5 s and out over 0.5 s.
        /// </summary>
        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Begin with non-premultiplied blending.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            // Draw the trial image across the viewport.
            Rectangle rectangle = ScreenManager.GraphicsDevice.Viewport.Bounds;
            Color color = Color.White;
            color.A = TransitionAlpha;
            spriteBatch.Draw(image, rectangle, color);

            // End.
            spriteBatch.End();
        }

        #endregion
        #region Handle Input


        /// <summary>
        /// Responds to user input, changing the selected entry and accepting
        /// or cancelling the menu.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            // If the player hits A, go to the marketplace.
            if (IsActive)
            {
                // Any controller can accept or cancel, since null is passed for the controlling
                // player.
                PlayerIndex playerIndex;
                if (input.IsMenuSelect(null, out playerIndex))
                {
                    // Check whether the player may buy the game.
                    if (CanPlayerBuyGame(playerIndex))
                        // Show the purchase dialog if they're logged in as a player.
                        Guide.ShowMarketplace(playerIndex);
                    else
                        // Otherwise, alert them that they need a console account.
                        ScreenManager.AddScreen(new MessageBoxScreen("You must sign in\n to buy the trial.", false), null);
                }
                else if (input.IsMenuCancel(null, out playerIndex))
                {
                    // If they hit the cancel, reset everything and go to the main menu.
                    ReturnToMainMenu(this);
                }
            }

            // The base handler still runs even after this screen has started exiting.
            base.HandleInput(input);
        }

        /// <summary>
        /// Resets round, score and characters and leaves the given screen for the main menu.
        /// </summary>
        internal static void ReturnToMainMenu(GameScreen screen)
        {
            // Set the music back to the menu.
            screen.MusicManager.ChangeSong(GameMusic.Menu1);

            // Remove the wind sound.
            screen.SoundManager.RemoveSound(GameSound.Wind);

            // Reset Round.
            screen.ScreenManager.Round = 0;

            // Reset Score.
            screen.ScreenManager.score = new int[4];

            // Reset the characters.
            screen.CharacterManager.RemoveAllCharacters();

            // Add the Main Menu.
            screen.ScreenManager.AddScreen(new MainMenuScreen(), null);

            // Exit the screen.
            screen.ExitScreen();
        }

        /// <summary>
        /// SignedInGamers is indexed by controller; an unsigned controller returns null here, which
        /// counts as cannot buy.
        /// </summary>
        public static bool CanPlayerBuyGame(PlayerIndex player)
        {
            // Retrieve the signed in gamer.
            SignedInGamer gamer = Gamer.SignedInGamers[player];

            // Shouldn't be possible, but...
            if (gamer == null)
                return false;

            // Return the flag.
            return gamer.Privileges.AllowPurchaseContent;
        }
        #endregion
    }
}
