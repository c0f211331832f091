/*
 * Lets the host set a computer difficulty and a team for each open seat before a round, and shows
 * the team of each seat that has already joined. The eight selections are static fields, so the
 * choices carry over to the next time this screen is built. Joined seats get their team copied
 * from CharacterManager.isPlaying, while open seats get a difficulty row, a team row and a blank
 * spacer. Each handler changes one selection and then calls SetMenuEntryText, which blanks the
 * team row of any computer set to Off. HandleInput steps over blank rows, so those rows cannot be
 * reached. Confirm starts the next round only when canPlay finds two teams in use.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace GrandClassMelee
{
    class TeamMenuScreen : MenuScreen
    {
        /// <summary>
        /// The order matches the zero-based team number used by CharacterManager: Blue is 0 and is
        /// stored there as code 1.
        /// </summary>
        enum Team
        {
            Blue,
            Red,
            Green,
            Yellow
        }

        /// <summary>
        /// The defaults put each seat on a different team. Because these fields are static, later
        /// choices survive leaving and re-entering the menu.
        /// </summary>
        private static Team player1TeamSelection = Team.Blue;
        private static Team player2TeamSelection = Team.Red;
        private static Team player3TeamSelection = Team.Green;
        private static Team player4TeamSelection = Team.Yellow;
        /// <summary>
        /// Computer difficulty for each open seat. Easy is the default, and Off means no computer
        /// is added for that seat.
        /// </summary>
        private static Difficulty player1DifficultySelection = Difficulty.Easy;
        private static Difficulty player2DifficultySelection = Difficulty.Easy;
        private static Difficulty player3DifficultySelection = Difficulty.Easy;
        private static Difficulty player4DifficultySelection = Difficulty.Easy;

        MenuEntry player1Entry;
        MenuEntry player1Difficulty;
        MenuEntry player2Entry;
        MenuEntry player2Difficulty;
        MenuEntry player3Entry;
        MenuEntry player3Difficulty;
        MenuEntry player4Entry;
        MenuEntry player4Difficulty;

        MenuEntry confirmEntry;

        public TeamMenuScreen(CharacterManager characterManager)
            : base(string.Empty)
        {
            CharacterManager = characterManager;

            player1Entry = new MenuEntry(string.Empty);
            player1Difficulty = new MenuEntry(string.Empty);
            player2Entry = new MenuEntry(string.Empty);
            player2Difficulty = new MenuEntry(string.Empty);
            player3Entry = new MenuEntry(string.Empty);
            player3Difficulty = new MenuEntry(string.Empty);
            player4Entry = new MenuEntry(string.Empty);
            player4Difficulty = new MenuEntry(string.Empty);

            confirmEntry = new MenuEntry(string.Empty);



            // Confirm is entry 0 and its text is never empty, so skipping blank rows upward always
            // stops on it.
            confirmEntry.Selected += ConfirmEntrySelected;
            confirmEntry.Text = "Confirm";

            // Add entries to the menu.
            MenuEntries.Add(confirmEntry);
            // Blank rows act as spacers, and HandleInput steps over any row whose text is empty.
            MenuEntries.Add(new MenuEntry(""));

            // Builds one block of rows per open seat, in seat order: difficulty, team, spacer.
            // Joined seats add no rows here. Example with only player 1 joined: Confirm, spacer,
            // Computer 2, Team, spacer, Computer 3, Team, spacer, Computer 4, Team, spacer.
            for (int i = 0; i < 4; i++)
            {
                //If have not joined game
                if (!(CharacterManager.isPlaying[i] > 0))
                {
                    switch ((PlayerIndex)i)
                    {
                        case PlayerIndex.One:
                            // Selected is also wired to the forward handler, so pressing select on
                            // a row steps it the same way as pressing right.
                            player1Difficulty.Selected += Player1DifficultyEntryForward;
                            player1Difficulty.SelectedForward += Player1DifficultyEntryForward;
                            player1Difficulty.SelectedBackward += Player1DifficultyEntryBackward;
                            MenuEntries.Add(player1Difficulty);

                            player1Entry.SelectedForward += Player1TeamEntryForward;
                            player1Entry.Selected += Player1TeamEntryForward;
                            player1Entry.SelectedBackward += Player1TeamEntryBackward;
                            MenuEntries.Add(player1Entry);

                            MenuEntries.Add(new MenuEntry(""));
                            break;

                        case PlayerIndex.Two:
                            player2Difficulty.Selected += Player2DifficultyEntryForward;
                            player2Difficulty.SelectedForward += Player2DifficultyEntryForward;
                            player2Difficulty.SelectedBackward += Player2DifficultyEntryBackward;
                            MenuEntries.Add(player2Difficulty);

                            player2Entry.SelectedForward += Player2TeamEntryForward;
                            player2Entry.Selected += Player2TeamEntryForward;
                            player2Entry.SelectedBackward += Player2TeamEntryBackward;
                            MenuEntries.Add(player2Entry);

                            MenuEntries.Add(new MenuEntry(""));
                            break;
                        case PlayerIndex.Three:
                            player3Difficulty.Selected += Player3DifficultyEntryForward;
                            player3Difficulty.SelectedForward += Player3DifficultyEntryForward;
                            player3Difficulty.SelectedBackward += Player3DifficultyEntryBackward;
                            MenuEntries.Add(player3Difficulty);

                            player3Entry.SelectedForward += Player3TeamEntryForward;
                            player3Entry.Selected += Player3TeamEntryForward;
                            player3Entry.SelectedBackward += Player3TeamEntryBackward;
                            MenuEntries.Add(player3Entry);

                            MenuEntries.Add(new MenuEntry(""));
                            break;

                        case PlayerIndex.Four:
                        default:
                            player4Difficulty.Selected += Player4DifficultyEntryForward;
                            player4Difficulty.SelectedForward += Player4DifficultyEntryForward;
                            player4Difficulty.SelectedBackward += Player4DifficultyEntryBackward;
                            MenuEntries.Add(player4Difficulty);

                            player4Entry.SelectedForward += Player4TeamEntryForward;
                            player4Entry.Selected += Player4TeamEntryForward;
                            player4Entry.SelectedBackward += Player4TeamEntryBackward;
                            MenuEntries.Add(player4Entry);

                            MenuEntries.Add(new MenuEntry(""));
                            break;
                    }
                }
                //If have joined
                else
                {
                    switch ((PlayerIndex)i)
                    {
                        case PlayerIndex.One:
                            // A joined seat's team is its team code minus one, and it overwrites
                            // the static choice for that seat.
                            player1TeamSelection = (Team)(characterManager.isPlaying[i] - 1);
                            break;

                        case PlayerIndex.Two:
                            player2TeamSelection = (Team)(characterManager.isPlaying[i] - 1);
                            break;
                        case PlayerIndex.Three:
                            player3TeamSelection = (Team)(characterManager.isPlaying[i] - 1);
                            break;

                        case PlayerIndex.Four:
                        default:
                            player4TeamSelection = (Team)(characterManager.isPlaying[i] - 1);
                            break;
                    }
                }
            }

            // All rows start with empty text, so this must run before any navigation. Otherwise
            // every row would count as a blank that HandleInput skips.
            SetMenuEntryText();

            entryHeight = 0;
        }

        /// <summary>
        /// Fills in the latest values for the game mode menu entry text.
        /// </summary>
        void SetMenuEntryText()
        {
            // For an open seat, the team row is blank while its difficulty is Off, which hides it
            // from navigation until a difficulty is picked. For a joined seat, only the team row's
            // text is set, and the difficulty row is left unchanged.
            for (int i = 0; i < 4; i++)
            {
                switch (i)
                {
                    case 0:
                        if (!(CharacterManager.isPlaying[i] > 0))
                        {
                            player1Difficulty.Text = "Computer 1: " + player1DifficultySelection;
                            if (player1DifficultySelection != Difficulty.Off)
                                player1Entry.Text = "Team: " + player1TeamSelection;
                            else
                                player1Entry.Text = "";
                        }
                        else
                            player1Entry.Text = "Player 1 Team: " + player1TeamSelection;
                        break;
                    case 1:
                        if (!(CharacterManager.isPlaying[i] > 0))
                        {
                            player2Difficulty.Text = "Computer 2: " + player2DifficultySelection;
                            if (player2DifficultySelection != Difficulty.Off)
                                player2Entry.Text = "Team: " + player2TeamSelection;
                            else
                                player2Entry.Text = "";
                        }
                        else
                            player2Entry.Text = "Player 2 Team: " + player2TeamSelection;
                        break;
                    case 2:
                        if (!(CharacterManager.isPlaying[i] > 0))
                        {
                            player3Difficulty.Text = "Computer 3: " + player3DifficultySelection;
                            if (player3DifficultySelection != Difficulty.Off)
                                player3Entry.Text = "Team: " + player3TeamSelection;
                            else
                                player3Entry.Text = "";
                        }
                        else
                            player3Entry.Text = "Player 3 Team: " + player3TeamSelection;
                        break;
                    case 3:
                    default:
                        if (!(CharacterManager.isPlaying[i] > 0))
                        {
                            player4Difficulty.Text = "Computer 4: " + player4DifficultySelection;
                            if (player4DifficultySelection != Difficulty.Off)
                                player4Entry.Text = "Team: " + player4TeamSelection;
                            else
                                player4Entry.Text = "";
                        }
                        else
                            player4Entry.Text = "Player 4 Team: " + player4TeamSelection;
                        break;
                }
            }
        }

        /// <summary>
        /// Team handlers cycle Blue, Red, Green, Yellow and wrap at either end, which works because
        /// the enum values are consecutive from 0. Example: forward from Yellow goes one past the
        /// last value and is reset to Blue.
        /// </summary>
        void Player1TeamEntryForward(object sender, PlayerIndexEventArgs e)
        {
            player1TeamSelection++;

            if (player1TeamSelection > Team.Yellow)
                player1TeamSelection = Team.Blue;

            SetMenuEntryText();
        }

        void Player1TeamEntryBackward(object sender, PlayerIndexEventArgs e)
        {
            player1TeamSelection--;

            if (player1TeamSelection < Team.Blue)
                player1TeamSelection = Team.Yellow;

            SetMenuEntryText();
        }

        /// <summary>
        /// Difficulty steps upward and wraps from past Hard back to Off, while backward wraps from
        /// below Off to Hard. The wrap checks treat Off as the lowest Difficulty value and Hard as
        /// the highest.
        /// </summary>
        void Player1DifficultyEntryForward(object sender, PlayerIndexEventArgs e)
        {
            player1DifficultySelection++;

            if (player1DifficultySelection > Difficulty.Hard)
                player1DifficultySelection = Difficulty.Off;

            SetMenuEntryText();
        }

        void Player1DifficultyEntryBackward(object sender, PlayerIndexEventArgs e)
        {
            player1DifficultySelection--;

            if (player1DifficultySelection < Difficulty.Off)
                player1DifficultySelection = Difficulty.Hard;

            SetMenuEntryText();
        }

        /// <summary>
        /// Same cycle as player 1's team handlers, applied to seat 2's static selection.
        /// </summary>
        void Player2TeamEntryForward(object sender, PlayerIndexEventArgs e)
        {
            player2TeamSelection++;

            if (player2TeamSelection > Team.Yellow)
                player2TeamSelection = Team.Blue;

            SetMenuEntryText();
        }

        void Player2TeamEntryBackward(object sender, PlayerIndexEventArgs e)
        {
            player2TeamSelection--;

            if (player2TeamSelection < Team.Blue)
                player2TeamSelection = Team.Yellow;

            SetMenuEntryText();
        }

        /// <summary>
        /// Same wrap rule as player 1's difficulty handlers, for seat 2.
        /// </summary>
        void Player2DifficultyEntryForward(object sender, PlayerIndexEventArgs e)
        {
            player2DifficultySelection++;

            if (player2DifficultySelection > Difficulty.Hard)
                player2DifficultySelection = Difficulty.Off;

            SetMenuEntryText();
        }

        void Player2DifficultyEntryBackward(object sender, PlayerIndexEventArgs e)
        {
            player2DifficultySelection--;

            if (player2DifficultySelection < Difficulty.Off)
                player2DifficultySelection = Difficulty.Hard;

            SetMenuEntryText();
        }

        /// <summary>
        /// Seat 3's team cycle, identical to seat 1's.
        /// </summary>
        void Player3TeamEntryForward(object sender, PlayerIndexEventArgs e)
        {
            player3TeamSelection++;

            if (player3TeamSelection > Team.Yellow)
                player3TeamSelection = Team.Blue;

            SetMenuEntryText();
        }

        void Player3TeamEntryBackward(object sender, PlayerIndexEventArgs e)
        {
            player3TeamSelection--;

            if (player3TeamSelection < Team.Blue)
                player3TeamSelection = Team.Yellow;

            SetMenuEntryText();
        }

        /// <summary>
        /// Seat 3's difficulty cycle, identical to seat 1's.
        /// </summary>
        void Player3DifficultyEntryForward(object sender, PlayerIndexEventArgs e)
        {
            player3DifficultySelection++;

            if (player3DifficultySelection > Difficulty.Hard)
                player3DifficultySelection = Difficulty.Off;

            SetMenuEntryText();
        }

        void Player3DifficultyEntryBackward(object sender, PlayerIndexEventArgs e)
        {
            player3DifficultySelection--;

            if (player3DifficultySelection < Difficulty.Off)
                player3DifficultySelection = Difficulty.Hard;

            SetMenuEntryText();
        }

        /// <summary>
        /// Seat 4's team cycle; the constructor uses seat 4's handlers in its default case as well.
        /// </summary>
        void Player4TeamEntryForward(object sender, PlayerIndexEventArgs e)
        {
            player4TeamSelection++;

            if (player4TeamSelection > Team.Yellow)
                player4TeamSelection = Team.Blue;

            SetMenuEntryText();
        }

        void Player4TeamEntryBackward(object sender, PlayerIndexEventArgs e)
        {
            player4TeamSelection--;

            if (player4TeamSelection < Team.Blue)
                player4TeamSelection = Team.Yellow;

            SetMenuEntryText();
        }

        /// <summary>
        /// Seat 4's difficulty cycle, identical to seat 1's.
        /// </summary>
        void Player4DifficultyEntryForward(object sender, PlayerIndexEventArgs e)
        {
            player4DifficultySelection++;

            if (player4DifficultySelection > Difficulty.Hard)
                player4DifficultySelection = Difficulty.Off;

            SetMenuEntryText();
        }

        void Player4DifficultyEntryBackward(object sender, PlayerIndexEventArgs e)
        {
            player4DifficultySelection--;

            if (player4DifficultySelection < Difficulty.Off)
                player4DifficultySelection = Difficulty.Hard;

            SetMenuEntryText();
        }

        /// <summary>
        /// True when at least two different teams would take part. The first joined seat found sets
        /// the reference team. A seat with no joined player and difficulty Off is never counted. If
        /// no seat is joined, the reference stays null and the result is false.
        /// </summary>
        private bool canPlay
        {
            get
            {
                Team? team = null;
                for (int i = 0; i < 4 * 2; i++) //times two becase PersistentCharacters (before going to a round) are listed in the character list by default.
                {
                    // Walking seats 0 to 3 twice lets seats before the first joined seat be
                    // compared with it. Example: player 3 joined on Green, computer 1 on Easy with
                    // Blue, computer 4 Off. Steps 0 and 1 are skipped, step 2 sets Green and step
                    // 3 is Off. Step 4 wraps to seat 0, where Blue differs, so the result is true.
                    int index = i;
                    if (index >= 4)
                        index -= 4;
                    if (team == null)
                    {
                        if (CharacterManager.isPlaying[index] > 0)
                        {
                            switch (index)
                            {
                                case 0:
                                    team = player1TeamSelection;
                                    break;
                                case 1:
                                    team = player2TeamSelection;
                                    break;
                                case 2:
                                    team = player3TeamSelection;
                                    break;
                                case 3:
                                default:
                                    team = player4TeamSelection;
                                    break;
                            }
                        }
                    }
                    else
                    {

                        // The second pass reaches the reference seat again, but its own team never
                        // differs, so it cannot make the result true on its own.
                        switch (index)
                        {
                            case 0:
                                if (team != player1TeamSelection && (CharacterManager.isPlaying[index] > 0 || player1DifficultySelection != Difficulty.Off))
                                    return true;
                                break;
                            case 1:
                                if (team != player2TeamSelection && (CharacterManager.isPlaying[index] > 0 || player2DifficultySelection != Difficulty.Off))
                                    return true;
                                break;
                            case 2:
                                if (team != player3TeamSelection && (CharacterManager.isPlaying[index] > 0 || player3DifficultySelection != Difficulty.Off))
                                    return true;
                                break;
                            case 3:
                            default:
                                if (team != player4TeamSelection && (CharacterManager.isPlaying[index] > 0 || player4DifficultySelection != Difficulty.Off))
                                    return true;
                                break;
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Does nothing unless canPlay holds. Otherwise it adds one AI for each open seat not set
        /// to Off, then loads the next round.
        /// </summary>
        void ConfirmEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            if (canPlay)
            {

                for (int i = 0; i < 4; i++)
                {
                    if (!(CharacterManager.isPlaying[i] > 0))
                    {
                        Difficulty difficulty;
                        int team;
                        switch (i)
                        {
                            case 0:
                                difficulty = player1DifficultySelection;
                                team = (int)player1TeamSelection;
                                break;
                            case 1:
                                difficulty = player2DifficultySelection;
                                team = (int)player2TeamSelection;
                                break;
                            case 2:
                                difficulty = player3DifficultySelection;
                                team = (int)player3TeamSelection;
                                break;
                            case 3:
                            default:
                                difficulty = player4DifficultySelection;
                                team = (int)player4TeamSelection;
                                break;
                        }
                        if (difficulty != Difficulty.Off)
                        {
                            // The team is passed zero-based and AddCharacter stores it plus one,
                            // so Blue becomes code 1, which GetTeamColor shows as light blue. Each
                            // computer gets a fresh seed from the screen manager's random
                            // generator.
                            CharacterManager.AddCharacter(new AI(ScreenManager, (PlayerIndex)i, ScreenManager.random.Next(), difficulty), team);
                            // Reads the new AI back from its slot and starts its round with its
                            // own Job and SecondaryAbility.
                            AI ai = (AI)CharacterManager.Character((PlayerIndex)i);
                            ai.StartRound(ai.Job, ai.SecondaryAbility);
                        }
                    }
                }

                // The round number given to the gameplay screen is one above the ScreenManager's
                // current Round.
                LoadingScreen.Load(ScreenManager, true, PlayerIndex.One, new GameplayScreen(ScreenManager.Round + 1), new CountingScreen());
            }
        }

        /// <summary>
        /// Handles only ControllingPlayer's input, taking one action per call in this order: up,
        /// down, select, cancel, right, left. Each action's sound plays before its handler runs, so
        /// confirming while canPlay is false still plays the select sound.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            // Move to the previous menu entry?
            if (input.IsMenuUp(ControllingPlayer))
            {
                SoundManager.PlaySound(GameSound.Move);
                // Moving up skips at most two blank rows, which covers the longest run in this
                // layout: a spacer directly below a blank team row. Example: Confirm, spacer,
                // Computer 2, blank Team, spacer, Computer 3. Going up from Computer 3 at index 5
                // passes 4 and 3 and lands on Computer 2 at index 2.
                selectedEntry--;

                // Wrapping from the top lands on the last row, which is always a spacer, so the
                // checks below move on to the row above it.
                if (selectedEntry < 0)
                    selectedEntry = menuEntries.Count - 1;

                if (MenuEntries[selectedEntry].Text == "")
                    selectedEntry--;

                if (MenuEntries[selectedEntry].Text == "")
                    selectedEntry--;

                if (selectedEntry < 0)
                    selectedEntry = menuEntries.Count - 1;

            }

            // Move to the next menu entry?
            else if (input.IsMenuDown(ControllingPlayer))
            {
                SoundManager.PlaySound(GameSound.Move);
                // Down mirrors up: it skips at most two blank rows with bounds checks, then wraps
                // past the end to Confirm at 0. Example: from Computer 2 at index 2 with a blank
                // team row, rows 3 and 4 are skipped and the selection lands on 5.
                selectedEntry++;

                if (selectedEntry < menuEntries.Count)
                    if (MenuEntries[selectedEntry].Text == "")
                        selectedEntry++;

                if (selectedEntry < menuEntries.Count)
                    if (MenuEntries[selectedEntry].Text == "")
                        selectedEntry++;

                if (selectedEntry >= menuEntries.Count)
                    selectedEntry = 0;
            }
            else if (input.IsMenuSelect(ControllingPlayer, out PlayerIndex playerIndex))
            {
                SoundManager.PlaySound(GameSound.Select);
                // Passes the current row to the base menu's OnSelectEntry. The constructor
                // attached ConfirmEntrySelected to Confirm's Selected event and a forward handler
                // to each other row's.
                OnSelectEntry(selectedEntry, playerIndex);
            }
            else if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
            {
                SoundManager.PlaySound(GameSound.Back);
                OnCancel(playerIndex);
            }
            else if (input.IsMenuRight(ControllingPlayer, out playerIndex))
            {
                SoundManager.PlaySound(GameSound.Select);
                // Right and left pass the current row to the base menu's forward and backward
                // selection. Each row's SelectedForward and SelectedBackward events carry the
                // cycling handlers above.
                OnSelectForwardEntry(selectedEntry, playerIndex);
            }
            else if (input.IsMenuLeft(ControllingPlayer, out playerIndex))
            {
                SoundManager.PlaySound(GameSound.Select);
                OnSelectBackwardEntry(selectedEntry, playerIndex);
            }
        }
    }
}
