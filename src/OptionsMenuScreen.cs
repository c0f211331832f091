/*
 * An options menu that cycles sound volume, music volume, season and round length. Each change
 * goes straight into the sound manager, the music manager or ScreenManager, and every entry label
 * is then redrawn. The settings live in static fields, so a newly built options screen shows the
 * values chosen last time. HandleInput replaces the base menu handling so that left and right fire
 * each entry's forward and backward events, while the last entry, Back, ignores them.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace GrandClassMelee
{
    class OptionsMenuScreen : MenuScreen
    {
        #region Fields

        MenuEntry soundVolumeMenuEntry;
        MenuEntry musicVolumeMenuEntry;
        MenuEntry seasonMenuEntry;
        MenuEntry gametimeMenuEntry;

        #endregion
        /// <summary>
        /// currentTimer indexes gametime; its start of 1 matches the 120000 ms default of
        /// ScreenManager.gamePlayTimer. The volumes start at 10, the loudest step, and the season
        /// starts at Random.
        /// </summary>
        static Season currentSeason = Season.Random;
        static int soundVolume = 10, musicVolume = 10;
        static string[] gametime = { "1:00", "2:00", "5:00", "Unlimited" };
        static int currentTimer = 1;

        #region Initialization


        /// <summary>
        /// Constructor.
        /// </summary>
        public OptionsMenuScreen()
            : base("Options")
        {
            
            // Entries start with empty text because SetMenuEntryText writes into all four, so they
            // must exist before it runs.
            soundVolumeMenuEntry = new MenuEntry("");
            musicVolumeMenuEntry = new MenuEntry("");
            seasonMenuEntry = new MenuEntry("");
            gametimeMenuEntry = new MenuEntry("");

            SetMenuEntryText();

            MenuEntry back = new MenuEntry("Back");
                        
            soundVolumeMenuEntry.SelectedForward += SoundVolumeMenuEntrySelected;
            musicVolumeMenuEntry.SelectedForward += MusicVolumeMenuEntrySelected;

            soundVolumeMenuEntry.SelectedBackward+= SoundVolumeMenuEntryDeSelected;
            musicVolumeMenuEntry.SelectedBackward += MusicVolumeMenuEntryDeSelected;

            // Season and round length also advance on a plain select, while the volume entries
            // react only to left and right.
            seasonMenuEntry.Selected += SeasonMenuEntrySelected;
            seasonMenuEntry.SelectedForward += SeasonMenuEntrySelected;
            seasonMenuEntry.SelectedBackward += SeasonMenuEntryDeSelected;

            gametimeMenuEntry.Selected += GametimeMenuEntrySelected;
            gametimeMenuEntry.SelectedForward += GametimeMenuEntrySelected;
            gametimeMenuEntry.SelectedBackward += GametimeMenuEntryDeSelected;

            back.Selected += OnCancel;
            

            // Back must stay last: HandleInput treats the final index as Back when it blocks left
            // and right.
            MenuEntries.Add(soundVolumeMenuEntry);
            MenuEntries.Add(musicVolumeMenuEntry);
            MenuEntries.Add(seasonMenuEntry);
            MenuEntries.Add(gametimeMenuEntry);
            MenuEntries.Add(back);
            // With five entries this sets entryHeight to 275.
            entryHeight = 525 - (MenuEntries.Count * 50);
        }


        #endregion

        #region Handle Input


        private void SetMenuEntryText()
        {
            // Each bar has eleven slots for volumes 0 to 10, and a plus marks the current one;
            // volume 3 gives "Sound Volume: <---+------->".
            string soundVolumeString = "Sound Volume: <"; 
            for (int i = 0; i <= 10; i++)
                if (soundVolume == i)
                    soundVolumeString += "+";
                else
                    soundVolumeString += "-";
            soundVolumeString += ">";

            string musicVolumeString = "Music Volume: <";
            for (int i = 0; i <= 10; i++)
                if (musicVolume == i)
                    musicVolumeString += "+";
                else
                    musicVolumeString += "-";
            musicVolumeString += ">";

            soundVolumeMenuEntry.Text = soundVolumeString; 
            musicVolumeMenuEntry.Text = musicVolumeString;
            // Season labels come from the enum's ToString, so they show the member name, such as
            // Random or Winter.
            seasonMenuEntry.Text = "Season: " + currentSeason.ToString();
            gametimeMenuEntry.Text = "Round Length: " + gametime[currentTimer];

        }
        void SoundVolumeMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Volume wraps from 10 back to 0, and the manager gets it as a fraction, so 7 becomes
            // 0.7.
            soundVolume++;
            if (soundVolume > 10)
                soundVolume = 0;
            SoundManager.Volume = soundVolume/10.0f;
            SetMenuEntryText();
        }

        void MusicVolumeMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            musicVolume++;
            if (musicVolume > 10)
                musicVolume = 0;
            MusicManager.MaxVolume = musicVolume/10.0f;
            SetMenuEntryText();
        }

        void SoundVolumeMenuEntryDeSelected(object sender, PlayerIndexEventArgs e)
        {
            // Stepping down from 0 wraps to 10, the loudest setting.
            soundVolume--;
            if (soundVolume < 0) 
                soundVolume = 10;
            SoundManager.Volume = soundVolume / 10.0f;
            SetMenuEntryText();
        }

        void MusicVolumeMenuEntryDeSelected(object sender, PlayerIndexEventArgs e)
        {
            musicVolume--;
            if (musicVolume < 0) 
                musicVolume = 10;
            MusicManager.MaxVolume = musicVolume / 10.0f;
            SetMenuEntryText();
        }

        void SeasonMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // The season steps through each enum value numerically between Random and Winter and
            // wraps from Winter back to Random; both ScreenManager fields get the same choice.
            currentSeason++;
            if (currentSeason > Season.Winter) currentSeason = Season.Random;
            ScreenManager.season = currentSeason;
            ScreenManager.currentSeason = currentSeason;
            SetMenuEntryText();
        }

        void SeasonMenuEntryDeSelected(object sender, PlayerIndexEventArgs e)
        {
            // Stepping below Random wraps to Winter.
            currentSeason--;
            if (currentSeason < Season.Random) currentSeason = Season.Winter;
            ScreenManager.season = currentSeason;
            ScreenManager.currentSeason = currentSeason;
            SetMenuEntryText();
        }

        void GametimeMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // The index wraps from 3 to 0; the switch maps each index to a round length in
            // milliseconds, so it must follow the order of the gametime labels.
            currentTimer = (currentTimer + 1) % gametime.Length;
            int newTime = 0;
            switch (currentTimer)
            {
                case 0:
                    newTime = 60000;
                    break;
                case 1:
                    newTime = 120000;
                    break;
                case 2:
                    newTime = 300000;
                    break;
                // The Unlimited label sends -1 rather than a duration.
                case 3:
                    newTime = -1;
                    break;
            }

            ScreenManager.gamePlayTimer = newTime;
            SetMenuEntryText();
        }

        void GametimeMenuEntryDeSelected(object sender, PlayerIndexEventArgs e)
        {
            currentTimer--;
            // Stepping back from index 0 wraps to the last label, Unlimited.
            if (currentTimer < 0) currentTimer = gametime.Length - 1;
            int newTime = 0;
            switch (currentTimer)
            {
                case 0:
                    newTime = 60000;
                    break;
                case 1:
                    newTime = 120000;
                    break;
                case 2:
                    newTime = 300000;
                    break;
                case 3:
                    newTime = -1;
                    break;
            }

            ScreenManager.gamePlayTimer = newTime;
            SetMenuEntryText();
        }

        /// <summary>
        /// Only refreshes the labels; it changes no setting.
        /// </summary>
        void RoundMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            SetMenuEntryText();
        }

        void RoundMenuEntryDeSelected(object sender, PlayerIndexEventArgs e)
        {
            SetMenuEntryText();
        }

        /// <summary>
        /// Responds to user input, changing the selected entry and accepting
        /// or cancelling the menu.
        /// </summary>
        public override void HandleInput(InputState input)
        {

            // Up and down wrap the highlight around the entry list and play the move sound; the
            // else-if chain acts on at most one input per update, and movement is checked first.
            if (input.IsMenuUp(ControllingPlayer))
            {
                SoundManager.PlaySound(GameSound.Move);
                selectedEntry--;

                if (selectedEntry < 0)
                    selectedEntry = menuEntries.Count - 1;
            }
            else if (input.IsMenuDown(ControllingPlayer))
            {
                SoundManager.PlaySound(GameSound.Move);
                selectedEntry++;

                if (selectedEntry >= menuEntries.Count)
                    selectedEntry = 0;
            }
            else
            {
                PlayerIndex playerIndex;

                // Accept or cancel the menu? We pass in our ControllingPlayer, which may
                // either be null (to accept input from any player) or a specific index.
                // If we pass a null controlling player, the InputState helper returns to
                // us which player actually provided the input. We pass that through to
                // OnSelectEntry and OnCancel, so they can tell which player triggered them.
                if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
                {
                    SoundManager.PlaySound(GameSound.Select);
                    OnSelectEntry(selectedEntry, playerIndex);
                }
                else if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
                {
                    // Cancel plays the back sound and leaves through OnCancel with the player that
                    // pressed it.
                    SoundManager.PlaySound(GameSound.Back);
                    OnCancel(playerIndex);
                }
                else if (input.IsMenuRight(ControllingPlayer, out playerIndex) && selectedEntry != MenuEntries.Count - 1)
                {
                    // This runs only when the highlight is not on Back, the last entry, so left or
                    // right can never trigger Back.
                    SoundManager.PlaySound(GameSound.Select);
                    OnSelectForwardEntry(selectedEntry, playerIndex);
                }
                else if (input.IsMenuLeft(ControllingPlayer, out playerIndex) && selectedEntry != MenuEntries.Count - 1)
                {
                    SoundManager.PlaySound(GameSound.Select);
                    OnSelectBackwardEntry(selectedEntry, playerIndex);
                }
            }
        }

        #endregion
    }
}
