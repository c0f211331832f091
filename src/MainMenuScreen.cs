#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
#endregion

namespace GrandClassMelee
{
    /// <summary>
    /// The main menu screen is the first thing displayed when the game starts up.
    /// </summary>
    internal class MainMenuScreen : MenuScreen
    {
        #region Initialization
        Texture2D title;
        Texture2D overlay;
        Vector2 titleSize;
        /// <summary>
        /// Constructor fills in the menu contents.
        /// </summary>
        public MainMenuScreen()
            : base("")
        {
            // Create our menu entries.
            MenuEntry localEntry = new MenuEntry("Local Game");
            // The entries are added below in an order different from how they are declared here;
            // the list order is what the menu shows.
            MenuEntry tutorialEntry = new MenuEntry("Tutorial");
            MenuEntry optionsEntry = new MenuEntry("Options");
            MenuEntry balanceEntry = new MenuEntry("Fan-driven Class Balancing");
            MenuEntry exitEntry = new MenuEntry("End");

            // Hook up menu event handlers.
            localEntry.Selected += PlayGameMenuEntrySelected;
            tutorialEntry.Selected += TutorialMenuEntrySelected;
            optionsEntry.Selected += OptionsMenuEntrySelected;
            balanceEntry.Selected += FanDrivenMenuEntrySelected;
            exitEntry.Selected += OnCancel;

            // Add entries to the menu.
            MenuEntries.Add(localEntry);
            // Options comes before Tutorial in the displayed menu.
            MenuEntries.Add(optionsEntry);
            MenuEntries.Add(tutorialEntry);
            MenuEntries.Add(balanceEntry);
            MenuEntries.Add(exitEntry);

            // Each entry takes 50 px, so five entries give 525 - 250 = 275. Adding entries moves
            // the menu up.
            entryHeight = 525 - MenuEntries.Count * 50;

            // Set up the title quad.
            titleSize = new Vector2(442f, 281f);
        }


        /// <summary>
        /// Loads the title background.
        /// </summary>
        public override void LoadContent()
        {
            // Load the Title and BG images.
            title = ScreenManager.Game.Content.Load<Texture2D>("Images/Menu/Title");
            // Both images come from the shared Game.Content and are not unloaded with this screen.
            overlay = ScreenManager.Game.Content.Load<Texture2D>("Images/Menu/BackgroundPortrait1");

            // Update the current season to be the season associated with this screen.
            ScreenManager.currentSeason = ScreenManager.season;

            // Call the base load content.
            base.LoadContent();
        }

        #endregion

        #region Handle Input


        /// <summary>
        /// Event handler for when the Play Game menu entry is selected.
        /// </summary>
        private void PlayGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Exit the Main Menu.
            ExitScreen();

            // Move to the NextCharacterMenu.  Not into be confused with the one
            // with the parameter "LocalGame"...  this will set up a new match.
            ScreenManager.AddScreen(new NextCharacterMenuScreen(), null);
        }

        /// <summary>
        /// Event handler for when the Tutorial menu entry is selected.
        /// </summary>
        private void TutorialMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // These screens are stacked on top, so the main menu stays underneath and returns when
            // they close.
            ScreenManager.AddScreen(new TutorialMenuScreen(), null);
        }

        /// <summary>
        /// Event handler for when the Options menu entry is selected.
        /// </summary>
        private void OptionsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new OptionsMenuScreen(), null);
        }

        /// <summary>
        /// Event handler for when the Class Balancing menu entry is selected.
        /// </summary>
        private void FanDrivenMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // The image screen is given a single asset name.
            ScreenManager.AddScreen(new ImageMenuScreen(new string[] {"class_balancing"}), null);
        }

        /// <summary>
        /// When the user cancels the main menu, ask if they want to exit the sample.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
            // The End entry and the cancel button both go through this confirmation.
            const string message = "Quit the game?";

            MessageBoxScreen confirmExitMessageBox = new MessageBoxScreen(message);

            confirmExitMessageBox.Accepted += ConfirmExitMessageBoxAccepted;

            ScreenManager.AddScreen(confirmExitMessageBox, playerIndex);
        }


        /// <summary>
        /// Event handler for when the user selects ok on the "are you sure
        /// you want to exit" message box.
        /// </summary>
        private void ConfirmExitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            // Exiting happens only after the player accepts the message box.
            ScreenManager.Game.Exit();
        }


        #endregion

        #region Draw

        /// <summary>
        /// Draws the main menu screen.
        /// </summary>
        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // The menu entries are drawn by base.Draw after this block, on top of the title.

            // Set up the place where we want to draw the title.
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            // Draw the title.  It's in a seperate spriteBatch because we can
            // apply special effects to it.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            #region Shiny Stuff
            // Position of title.
            Vector2 titlePosition = new Vector2(ScreenManager.windowWidth / 2, 250);
            // Origin for Title Draw
            Vector2 titleOrigin = titleSize / 2;
            // Colored tint effect.
            Color tint = new Color(255 * TransitionAlpha, 255 * TransitionAlpha, 255 * TransitionAlpha, (int)TransitionAlpha);
            // Scaling factor
            float scale = 1;

            // Raise the title up while transitioning.
            titlePosition.Y -= transitionOffset * 100;

            // Draw the splash thingy overlap
            spriteBatch.Draw(overlay, Vector2.Zero, null,
                tint, 0, Vector2.Zero, scale, SpriteEffects.None, 0.2f);
            
            // Draw it.
            spriteBatch.Draw(title, titlePosition, null,
                tint, 0, titleOrigin, scale, SpriteEffects.None, 0);
            #endregion
            // The title batch must end before base.Draw, which starts its own batch.
            spriteBatch.End();

            // Call the base function.
            base.Draw(gameTime, spriteBatch);
        }

        #endregion
    }
}
