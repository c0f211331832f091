using System.Linq;
using Microsoft.Xna.Framework;

namespace GrandClassMelee
{
    /// <summary>
    /// The pause menu comes up over the top of the game,
    /// giving the player options to resume or quit.
    /// </summary>
    class PauseMenuScreen : MenuScreen
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public PauseMenuScreen() : base("Paused")
        {
            // Flag that there is no need for the game to transition
            // off when the pause menu is on top of it.
            IsPopup = true;

            // Create our menu entries.
            MenuEntry resumeGameMenuEntry = new MenuEntry("Resume Game");
            MenuEntry quitGameMenuEntry = new MenuEntry("Quit Game");

            // Hook up menu event handlers.
            resumeGameMenuEntry.Selected += OnCancel;
            quitGameMenuEntry.Selected += QuitGameMenuEntrySelected;

            // Add entries to the menu.
            MenuEntries.Add(resumeGameMenuEntry);
            MenuEntries.Add(quitGameMenuEntry);
            // Places the entries above a 500-pixel baseline, moving up 50 pixels per entry, e.g.
            // two entries start at 400.
            entryHeight = 500 - (MenuEntries.Count * 50);
        }


        /// <summary>
        /// Event handler for when the Quit Game menu entry is selected.
        /// </summary>
        void QuitGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            const string message = "Are you sure you want\nto quit this game?";

            MessageBoxScreen confirmQuitMessageBox = new MessageBoxScreen(message);

            confirmQuitMessageBox.Accepted += ConfirmQuitMessageBoxAccepted;

            ScreenManager.AddScreen(confirmQuitMessageBox, ControllingPlayer);
        }


        /// <summary>
        /// Event handler for when the user selects ok on the "are you sure
        /// you want to quit" message box. This uses the loading screen to
        /// transition from the game back to the main menu screen.
        /// </summary>
        void ConfirmQuitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            // Music volume goes back up by the same 1.5 factor on both exits from the pause menu,
            // resume and quit.
            MusicManager.MaxVolume *= 1.5f;
            MusicManager.ChangeSong(GameMusic.Menu1);
            SoundManager.RemoveSound(GameSound.Wind);
            // The round and all four scores are cleared so the next match starts fresh.
            ScreenManager.Round = 0;
            ScreenManager.score = new int[4];
            CharacterManager.RemoveAllCharacters();

            LoadingScreen.Load(ScreenManager, false, null, new BackgroundScreen(), new MainMenuScreen());
        }
        protected override void OnCancel(PlayerIndex playerIndex)
        {
            MusicManager.MaxVolume *= 1.5f;
            base.OnCancel(playerIndex);
        }
        public override void Draw(GameTime gameTime, Microsoft.Xna.Framework.Graphics.SpriteBatch spriteBatch)
        {
            // The backdrop is darker than the scoring overlay's, at two thirds of the transition
            // alpha instead of one half.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3, spriteBatch);
            base.Draw(gameTime, spriteBatch);
        }
    }
}
