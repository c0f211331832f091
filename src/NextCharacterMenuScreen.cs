/*
 * Runs the per-player setup screen shown before each round, splitting the window into four panels,
 * one per player index 0–3, each driven by that player's SelectionState. LoadContent seeds every
 * slot from CharacterManager's characters and the round number. HandleInput moves a player forward
 * on select, back on cancel, and moves that player's cursor with left and right. Draw picks each
 * panel's draw method from its state. Once every slot is settled or waiting, with at least one
 * waiting, the choices are written to the characters and control passes to a loading screen or the
 * team menu.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
namespace GrandClassMelee
{
    class NextCharacterMenuScreen : GameScreen
    {
        //Button Textures
        Texture2D aButton;
        Texture2D bButton;
        Texture2D blank;
        Texture2D icons;
        Texture2D box;
        Texture2D arrow;

        /// <summary>
        /// One state per player slot, indexed by the PlayerIndex cast to int; it picks which Draw
        /// helper runs and what select and cancel do for that player.
        /// </summary>
        SelectionState[] PlayerSelectionState = new SelectionState[4];
        Vector2[] PlayerPositions = new Vector2[4];
        /// <summary>
        /// Each character's path is copied in at load; only the ChoosingPath state lets left and
        /// right change it, and getPath turns it into a job list.
        /// </summary>
        Path[] selectedPath = new Path[4];
        /// <summary>
        /// Jobs offered to each player this round; selectedJob indexes into it and left/right keep
        /// that index within 0..Count-1.
        /// </summary>
        List<Job>[] nextJobs = new List<Job>[4];
        int[] selectedJob = new int[4];
        int[] selectedAbility = new int[4];
        /// <summary>
        /// Team cursor starts at the player's own index, so with no changes players 0–3 land on
        /// teams 0–3; it wraps through 0..3 in both directions.
        /// </summary>
        int[] selectedTeam = {0,1,2,3};
        /// <summary>
        /// Copy of each character's PreviousAbility list, used to bound and draw the second-ability
        /// cursor in selectedAbility.
        /// </summary>
        List<Ability>[] prevAbilities = new List<Ability>[4];

        /// <summary>
        /// Panel layout offsets used by every Draw helper, e.g. player 1's panel x = 84 + 36*2 +
        /// 520 = 676 and player 2's panel y = 75 + 36*2 + 260 - 30 = 377.
        /// </summary>
        Point dead = new Point(84, 75);
        Point live = new Point(36, 36);
        Point size = new Point(520, 260);

        /// <summary>
        /// Passed as the rotation of most text and icon draws; it is set to 0 in LoadContent and
        /// nothing in this class changes it.
        /// </summary>
        float rotation;
        /// <summary>
        /// Window size copied from ScreenManager in LoadContent; used for the quadrant corners and
        /// to centre the round label.
        /// </summary>
        int width, height;

        /// <summary>
        /// Job lists read from JobManager at load; getPath chooses among them by a player's Path.
        /// </summary>
        JobList Light, Balance, Dark;
        List<Character> Characters;

        public NextCharacterMenuScreen()
        {
            // Both fade-in and fade-out take half a second; TransitionAlpha, which every draw uses
            // as alpha, follows these times.
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public override void LoadContent()
        {
            aButton = ScreenManager.aButton;
            bButton = ScreenManager.bButton;
            blank = ScreenManager.blankTexture;
            width = ScreenManager.windowWidth;
            height = ScreenManager.windowHeight;
            box = ImageManager.GetMenuTexture(MenuTexture.box);
            arrow = ImageManager.GetMenuTexture(MenuTexture.arrow);

            // Round counts rounds already played in this session, and StartRound + Round gives the
            // absolute round index the job lists use, e.g. StartRound 2 and Round 1 give
            // addRound(3), while Draw shows "Round 4".
            int roundNumber = ScreenManager.Round;
            // The job manager is told about the new round before any job list below is read.
            ScreenManager.JobManager.addRound(ScreenManager.StartRound + roundNumber);
            ContentManager content = ScreenManager.Game.Content;
            icons = content.Load<Texture2D>("Images/Menu/Icons2");

            Characters = CharacterManager.EveryCharacter;

            Light = ScreenManager.JobManager.Light;
            Balance = ScreenManager.JobManager.Balance;
            Dark = ScreenManager.JobManager.Dark;

            // Only slots that have a character are filled by this loop; nextJobs and prevAbilities
            // stay null for the other slots.
            foreach (Character character in Characters)
            {
                int playerNum = (int)character.PlayerNumber;
                Jobs job = character.Job.JobID;
                Path path = character.Path;
                selectedPath[playerNum] = path;
                // In later rounds nobody joins or picks a path: AI players are shown as Computer,
                // humans start straight at job choice, and a character with Path.None is set to
                // None, which Draw gives no panel.
                if (roundNumber > 0)
                {
                    if (path != Path.None)
                        if (character is AI)
                            PlayerSelectionState[playerNum] = SelectionState.Computer;
                        else
                            PlayerSelectionState[playerNum] = SelectionState.ChoosingJob;
                    else
                        PlayerSelectionState[playerNum] = SelectionState.None;
                    // Later rounds offer the jobs that follow the character's current job at the
                    // absolute round index.
                    nextJobs[playerNum] = getPath(path).getNextJobs(job, roundNumber + ScreenManager.StartRound);
                }
                else
                {
                    // In the first round every character starts at the "Join Game" prompt, with
                    // the job list for the start round.
                    PlayerSelectionState[playerNum] = SelectionState.Unselected;
                    nextJobs[playerNum] = getPath(path).GetRound(ScreenManager.StartRound);
                }
                prevAbilities[playerNum] = character.PreviousAbility;
            }
            // In later rounds nobody may join, so any slot still Unselected is turned into None,
            // which gets no panel and counts as settled when the screen checks whether everyone is
            // ready.
            if(roundNumber >0 )
            for (int i = 0; i < 4; i++)
                if (PlayerSelectionState[i] == SelectionState.Unselected)
                    PlayerSelectionState[i] = SelectionState.None;

            // Top-left corners of the four screen quadrants, in player order: top-left, top-right,
            // bottom-left, bottom-right.
            PlayerPositions[0] = new Vector2(0, 0);
            PlayerPositions[1] = new Vector2(width / 2, 0);
            PlayerPositions[2] = new Vector2(0, height / 2);
            PlayerPositions[3] = new Vector2(width / 2, height / 2);

            rotation = 0;
            base.LoadContent();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        /// <summary>
        /// Maps a Path to its job list; Path.None and any other value fall back to the Light list,
        /// so a pathless character still gets jobs.
        /// </summary>
        public JobList getPath(Path path)
        {
            switch (path)
            {
                case Path.Light: return Light;
                case Path.Dark: return Dark;
                case Path.Balance: return Balance;
                default: return Light;
            }
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // NonPremultiplied blending lets the plain TransitionAlpha put on straight colours
            // fade sprites and text correctly.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            Color color = Color.White;
            color.A = TransitionAlpha;
            spriteBatch.Draw(ImageManager.GetMenuTexture(MenuTexture.backgroundcenter), Vector2.Zero, color);
            // Shown one-based, e.g. StartRound 0 and Round 0 show "Round 1".
            string message = "Round " + (ScreenManager.StartRound + ScreenManager.Round + 1);
            Vector2 size = ScreenManager.Font.MeasureString(message);
            float scale = 1;
            // Centres the label at scale 1, e.g. width 1280 and a string 200 wide give x = 640 -
            // 100 = 540.
            Vector2 stringPosition = new Vector2(width / 2 - size.X * scale / 2, height / 2 - size.Y * scale / 2);
            spriteBatch.DrawString(ScreenManager.Font, message, stringPosition, color, 0f, Vector2.Zero, scale, SpriteEffects.None, 0);
            // A state with no branch below, such as None, draws nothing for that player.
            for (int i = 0; i < 4; i++)
            {
                if (PlayerSelectionState[i] == SelectionState.Unselected)
                    DrawUnselected(i, spriteBatch);
                else if (PlayerSelectionState[i] == SelectionState.ChoosingPath)
                    DrawChoosingPath(i, spriteBatch);
                else if (PlayerSelectionState[i] == SelectionState.ChoosingJob)
                    DrawChoosingJob(i, spriteBatch);
                else if (PlayerSelectionState[i] == SelectionState.ChoosingAbility)
                    DrawChoosingAbility(i, spriteBatch);
                else if (PlayerSelectionState[i] == SelectionState.ChoosingTeam)
                    DrawChoosingTeam(i, spriteBatch);
                else if (PlayerSelectionState[i] == SelectionState.Waiting)
                    DrawWaiting(i, spriteBatch);
                else if (PlayerSelectionState[i] == SelectionState.Computer)
                    DrawComputer(i, spriteBatch);
            }
            spriteBatch.End();

            base.Draw(gameTime, spriteBatch);
        }

        /// <summary>
        /// Input is only read while this screen is active, so an open confirmation box blocks all
        /// panel input; select, cancel, left and right are each checked on their own, and each
        /// tells which controller pressed it.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            if (ScreenState == ScreenState.Active)
            {
                PlayerIndex playerIndex;
                int roundNumber = ScreenManager.Round;
                // Passing null accepts the press from any controller; playerIndex then tells whose
                // panel the press acts on.
                if (input.IsMenuSelect(null, out playerIndex))
                {
                    int i = (int)playerIndex;
                    SoundManager.PlaySound(GameSound.Select);
                    switch (PlayerSelectionState[i])
                    {
                        // Joining in the first round loads the job list for the absolute round and
                        // skips straight to job choice.
                        case SelectionState.Unselected:
                            nextJobs[i] = getPath(selectedPath[i]).GetRound(ScreenManager.StartRound + roundNumber);
                            PlayerSelectionState[i] = SelectionState.ChoosingJob;
                            break;
                        case SelectionState.ChoosingPath:
                            nextJobs[i] = getPath(selectedPath[i]).GetRound(0);
                            PlayerSelectionState[i] = SelectionState.ChoosingJob;
                            break;
                        case SelectionState.ChoosingJob:
                            // The condition is the same as roundNumber > 0: later rounds go on to
                            // pick a second ability, and the first round goes to team choice.
                            if (roundNumber + ScreenManager.StartRound > ScreenManager.StartRound)
                                PlayerSelectionState[i] = SelectionState.ChoosingAbility;
                            else
                                PlayerSelectionState[i] = SelectionState.ChoosingTeam;
                            break;
                        case SelectionState.ChoosingAbility:
                            PlayerSelectionState[i] = SelectionState.Waiting;
                            break;
                        case SelectionState.ChoosingTeam:
                            // The team is stored one above the cursor, e.g. cursor 2 stores 3;
                            // cancel in the first round resets the entry to 0, and the AI branch
                            // below only acts on entries above 0.
                            CharacterManager.isPlaying[i] = selectedTeam[i]+1;
                            PlayerSelectionState[i] = SelectionState.Waiting;
                            break;
                    }

                    // Counts slots needing no more input (Unselected, None, Computer) and slots
                    // that have confirmed (Waiting); any slot still choosing blocks the start,
                    // e.g. two Waiting, one Computer and one None give 2 + 2 = 4.
                    int settled = 0, waiting = 0;
                    foreach (SelectionState state in PlayerSelectionState)
                    {
                        if (state == SelectionState.Unselected ||
                            state == SelectionState.None ||
                            state == SelectionState.Computer)
                            settled++;
                        else if (state == SelectionState.Waiting)
                            waiting++;
                    }
                    // Needing at least one Waiting stops four unjoined or computer slots from
                    // starting a round with nobody confirmed.
                    if (settled + waiting == 4 && waiting>=1)
                    {

                        for (int p = 0; p < 4; p++)
                        {
                            if (ScreenManager.Round > 0)
                            {
                                // A human who confirmed gets the job and previous ability under
                                // their cursors, and StartRound applies both.
                                if (PlayerSelectionState[p] == SelectionState.Waiting)
                                {
                                    Character character = CharacterManager.Character((PlayerIndex)p);
                                    Job job = nextJobs[p].ElementAt(selectedJob[p]);
                                    Ability previousAbility = character.PreviousAbility.ElementAt(selectedAbility[p]);
                                    character.StartRound(job, previousAbility);
                                }
                                else
                                {
                                    // Slots not Waiting are treated as AI only when isPlaying
                                    // marks them as playing; the character is cast to AI, gets a
                                    // random job based on its current job and a random second
                                    // ability, takes the new job's personality, and is started.
                                    if (CharacterManager.isPlaying[p] > 0)
                                    {
                                        AI ai = (AI)CharacterManager.Character((PlayerIndex)p);
                                        if(ScreenManager.Round>0)
                                        {
                                            ai.Job = ai.RandomJob(ai.Job.JobID);
                                            ai.SecondaryAbility = ai.RandomSecondAbility();
                                            ai.Personality = ai.Job.Personality;
                                        }
                                        CharacterManager.Character((PlayerIndex)p).StartRound(ai.Job, ai.SecondaryAbility);
                                    }
                                }
                            }
                            else
                            {
                                // In the first round each confirmed human gets a new Character
                                // with their path and a random seed, is added on their chosen
                                // team, and starts with no second ability; players who never
                                // joined get no character.
                                if (PlayerSelectionState[p] == SelectionState.Waiting)
                                {
                                    CharacterManager.AddCharacter(new Character(ScreenManager, (PlayerIndex)p, selectedPath[p], ScreenManager.random.Next()), selectedTeam[p]);
                                    Job job = nextJobs[p].ElementAt(selectedJob[p]);
                                    CharacterManager.Character((PlayerIndex)p).StartRound(job, null);
                                }
                            } 
                        }

                        // Later rounds, or a first round where all four confirmed, go to the
                        // loading screen that brings up the gameplay screen for the next round and
                        // the counting screen; otherwise the team menu screen is added.
                        if (ScreenManager.Round > 0 || waiting >= 4)
                            LoadingScreen.Load(ScreenManager, true, PlayerIndex.One, new GameScreen[]{new GameplayScreen(ScreenManager.Round + 1), new CountingScreen()});
                        else
                            ScreenManager.AddScreen(new TeamMenuScreen(CharacterManager), null);
                    }
                }

                if (input.IsMenuCancel(null, out playerIndex))
                {
                    int i = (int)playerIndex;
                    SoundManager.PlaySound(GameSound.Back);
                    switch (PlayerSelectionState[i])
                    {
                        // Cancelling at "Join Game" asks whether to return to the main menu.
                        case SelectionState.Unselected:
                            const string message = "Return to Main Menu?";
                            MessageBoxScreen confirmExitMessageBox = new MessageBoxScreen(message);
                            confirmExitMessageBox.Accepted += ConfirmExitMessageBoxAccepted;
                            ScreenManager.AddScreen(confirmExitMessageBox, playerIndex);
                            break;
                        case SelectionState.ChoosingPath:
                            PlayerSelectionState[i] = SelectionState.Unselected;
                            break;
                        // In later rounds job choice is the first step, so cancelling there asks
                        // to abandon the game; in the first round it backs out of joining and
                        // clears the job cursor and the isPlaying entry.
                        case SelectionState.ChoosingJob:
                            if (roundNumber+ScreenManager.StartRound > ScreenManager.StartRound)
                            {
                                const string message2 = "Abandon this game?";
                                MessageBoxScreen confirmExitMessageBox2 = new MessageBoxScreen(message2);
                                confirmExitMessageBox2.Accepted += ConfirmExitMessageBoxAccepted;
                                ScreenManager.AddScreen(confirmExitMessageBox2, playerIndex);
                            }
                            else
                            {
                                PlayerSelectionState[i] = SelectionState.Unselected;
                                selectedJob[i] = 0;
                                CharacterManager.isPlaying[i] = 0;
                            }
                            break;
                        // Backing out of the ability choice resets its cursor, so returning later
                        // starts at the first ability.
                        case SelectionState.ChoosingAbility:
                            PlayerSelectionState[i] = SelectionState.ChoosingJob;
                            selectedAbility[i] = 0;
                            break;
                        case SelectionState.ChoosingTeam:
                            if (roundNumber > 0)
                                PlayerSelectionState[i] = SelectionState.ChoosingAbility;
                            else
                                PlayerSelectionState[i] = SelectionState.ChoosingJob;
                            break;
                        // Cancelling while waiting reopens the last choice; the isPlaying entry
                        // set when the team was confirmed stays as it is.
                        case SelectionState.Waiting:
                            if (roundNumber + ScreenManager.StartRound > ScreenManager.StartRound)
                                PlayerSelectionState[i] = SelectionState.ChoosingAbility;
                            else
                                PlayerSelectionState[i] = SelectionState.ChoosingTeam;
                            break;
                    }
                }
                if (input.IsMenuLeft(null, out playerIndex))
                {
                    int i = (int)playerIndex;
                    if (PlayerSelectionState[i] == SelectionState.ChoosingPath)
                    {
                        SoundManager.PlaySound(GameSound.Move);
                        // Path cycles by enum order and wraps from Light to Dark, so values
                        // outside Light..Dark are never kept.
                        selectedPath[i]--;
                        if (selectedPath[i] < Path.Light)
                            selectedPath[i] = Path.Dark;
                    }
                    if (PlayerSelectionState[i] == SelectionState.ChoosingJob)
                    {
                        // The job cursor stops at 0; stepping past it is undone, and the move
                        // sound only plays when the cursor really moved.
                        selectedJob[i]--;
                        if (selectedJob[i] < 0)
                            selectedJob[i]++;
                        else
                            SoundManager.PlaySound(GameSound.Move);
                    }
                    if (PlayerSelectionState[i] == SelectionState.ChoosingAbility)
                    {
                        selectedAbility[i]--;
                        if (selectedAbility[i] < 0)
                            selectedAbility[i]++;
                        else
                            SoundManager.PlaySound(GameSound.Move);
                    }
                    if (PlayerSelectionState[i] == SelectionState.ChoosingTeam)
                    {
                        // Team choice wraps, so left from team 0 goes to team 3 and the sound
                        // always plays.
                        selectedTeam[i]--;
                        if (selectedTeam[i] < 0)
                            selectedTeam[i] = 3;
                        SoundManager.PlaySound(GameSound.Move);
                    }
                }
                if (input.IsMenuRight(null, out playerIndex))
                {
                    int i = (int)playerIndex;
                    if (PlayerSelectionState[i] == SelectionState.ChoosingPath)
                    {
                        SoundManager.PlaySound(GameSound.Move);
                        selectedPath[i]++;
                        if (selectedPath[i] > Path.Dark)
                            selectedPath[i] = Path.Light;
                    }
                    if (PlayerSelectionState[i] == SelectionState.ChoosingJob)
                    {
                        selectedJob[i]++;
                        // Clamps at the last job, e.g. with Count 3 the cursor at 2 goes to 3, is
                        // put back to 2, and no sound plays.
                        if (selectedJob[i] > nextJobs[i].Count-1)
                            selectedJob[i]--;
                        else
                            SoundManager.PlaySound(GameSound.Move);
                    }
                    if (PlayerSelectionState[i] == SelectionState.ChoosingAbility)
                    {
                        selectedAbility[i]++;
                        // Same clamp for abilities, bounded by the previous-ability list loaded
                        // for this player.
                        if (selectedAbility[i] > prevAbilities[i].Count-1)
                            selectedAbility[i]--;
                        else
                            SoundManager.PlaySound(GameSound.Move);
                    }
                    if (PlayerSelectionState[i] == SelectionState.ChoosingTeam)
                    {
                        selectedTeam[i]++;
                        // Right from team 3 wraps back to team 0.
                        if (selectedTeam[i] >= 4)
                            selectedTeam[i] = 0;
                        SoundManager.PlaySound(GameSound.Move);
                    }
                }
            }

            base.HandleInput(input);
        }

        /// <summary>
        /// Draws the first-round join prompt; this and every other Draw helper work out the same
        /// panel corner from the player number.
        /// </summary>
        void DrawUnselected(int playerNumber, SpriteBatch spriteBatch)
        {
            Color white = new Color(255, 255, 255, (int)TransitionAlpha);
            Point position = Point.Zero;
            switch (playerNumber)
            {
                case 0: position = new Point(dead.X, dead.Y); break;
                case 1: position = new Point(dead.X + live.X * 2 + size.X, dead.Y); break;
                case 2: position = new Point(dead.X, dead.Y + live.Y * 2 + size.Y - 30); break;
                case 3: position = new Point(dead.X + live.X * 2 + size.X, dead.Y + live.Y * 2 + size.Y - 30); break;
            }

            // The A button icon is drawn at half scale just inside the text position, and the
            // leading spaces in the text leave room for it.
            spriteBatch.Draw(aButton, new Vector2(position.X + 110, position.Y + 110), null, white, rotation, Vector2.Zero, 0.5f, SpriteEffects.None, 0);
            spriteBatch.DrawString(ScreenManager.Font, "    Join Game", new Vector2(position.X + 100, position.Y + 100), white);
        }

        void DrawChoosingPath(int playerNumber, SpriteBatch spriteBatch)
        {
            Color white = new Color(255, 255, 255, (int)TransitionAlpha);
            Color grey = new Color(200, 200, 200, (int)TransitionAlpha);
            SpriteFont font = ScreenManager.Font;
            Point position = Point.Zero;
            switch (playerNumber)
            {
                case 0: position = new Point(dead.X, dead.Y); break;
                case 1: position = new Point(dead.X + live.X * 2 + size.X, dead.Y); break;
                case 2: position = new Point(dead.X, dead.Y + live.Y * 2 + size.Y - 30); break;
                case 3: position = new Point(dead.X + live.X * 2 + size.X, dead.Y + live.Y * 2 + size.Y - 30); break;
            }
            string message = "Choose Your Path";
            Vector2 origin = new Vector2(font.MeasureString(message).X / 2, 0);
            // The origin is half the text width, so the title is centred on the panel's middle x.
            spriteBatch.DrawString(font, message, new Vector2(position.X + size.X / 2, position.Y), white, rotation, origin, 1.0f, SpriteEffects.None, 0);
        }

        /// <summary>
        /// Draws the job card for the job under the player's cursor: score stars, frame, name,
        /// stamina and speed bars, primary ability text and icon, scroll arrows and the job's
        /// picture.
        /// </summary>
        void DrawJobBox(int playerNumber, SpriteBatch spriteBatch)
        {
            Color white = new Color(255, 255, 255, (int)TransitionAlpha);
            SpriteFont font = ScreenManager.Font;
            Point position = Point.Zero;
            switch (playerNumber)
            {
                case 0: position = new Point(dead.X, dead.Y); break;
                case 1: position = new Point(dead.X + live.X * 2 + size.X, dead.Y); break;
                case 2: position = new Point(dead.X, dead.Y + live.Y * 2 + size.Y - 30); break;
                case 3: position = new Point(dead.X + live.X * 2 + size.X, dead.Y + live.Y * 2 + size.Y - 30); break;
            }
            // One star per point of score, spaced 26 px and centred, e.g. 3 stars start at centre
            // - 39 and sit at -39, -13 and +13.
            int stars = ScreenManager.score[playerNumber];
            for (int i = 0; i < stars; i++)
                spriteBatch.Draw(ImageManager.GetMenuTexture(MenuTexture.icons2), new Vector2(position.X + size.X / 2 - stars * 26 / 2 + i * 26, position.Y + 250), new Rectangle(0, 40, 20, 20), white);
            // The frame is 520 - 200 = 320 px wide, inset 100 px from the panel's left edge.
            spriteBatch.Draw(box, new Rectangle(position.X + 100, position.Y, size.X - 200, size.Y), white);

            // An empty job list is loaded again for the absolute round before indexing, so
            // ElementAt has something to read.
            if (nextJobs[playerNumber].Count <= 0)
                nextJobs[playerNumber] = getPath(selectedPath[playerNumber]).GetRound(ScreenManager.Round + ScreenManager.StartRound);
            Job job = nextJobs[playerNumber].ElementAt(selectedJob[playerNumber]);

            string message = job.Name;
            Vector2 origin = new Vector2(font.MeasureString(message).X / 2, 0);
            spriteBatch.DrawString(font, message, new Vector2(position.X + size.X / 2, position.Y + 15), white, rotation, origin, 0.8f, SpriteEffects.None, 0);

            string message2 = "Health: \nSpeed:\n\n";
            spriteBatch.DrawString(font, message2, new Vector2(position.X + 140, position.Y + 55), white, rotation, Vector2.Zero, 0.6f, SpriteEffects.None, 0);
            // Stamina bars are 10 px wide and repeat every 10 points at the same x, with each
            // group of ten taking a source column 20 px further right and odd points the half 10
            // px further on, e.g. stamina 25 draws points 20–24 from columns 40 and 50 over points
            // 0–4.
            for (int i = 0; i < job.Stamina; i++)
            {
                Vector2 start = new Vector2(position.X + 220 + (i % 10) * 10, position.Y + 65);
                Rectangle source = new Rectangle(0, 0, 10, 20);
                // Depth drops slightly per 20 points; with Deferred sorting, later draws at the
                // same spot still cover earlier ones.
                float depth = 0.001f - 0.0001f * (i / 20);
                switch (i / 10)
                {
                    case 1: source.X += 20; break;
                    case 2: source.X += 40; break;
                    case 3: source.X += 60; break;
                }
                if (i % 2 == 1)
                    source.X += 10;
                spriteBatch.Draw(ImageManager.GetMenuTexture(MenuTexture.icons2), start, source, white, 0, Vector2.Zero, 1, SpriteEffects.None, depth);
            }
            // One speed icon per 10 above 80, 20 px apart, e.g. speed 130 gives (130 - 80) / 10 =
            // 5 icons; speed under 90 gives none.
            for (int i = 0; i < (job.Speed - 80) / 10; i++)
            {
                Vector2 start = new Vector2(position.X + 210 + (i % 20) * 20, position.Y + 90);
                Rectangle source = new Rectangle(40, 60, 20, 20);
                spriteBatch.Draw(ImageManager.GetMenuTexture(MenuTexture.icons2), start, source, white);
            }
            string skillName = job.Ability.Name;
            string skillMessage = job.Ability.Description;
            // Word wrap: each word's width plus a space is added up, and when the total passes 480
            // a line break goes in and the total restarts at that word; widths are measured at
            // scale 1 while the text draws at 0.4.
            string[] messageSplit = skillMessage.Split(' ');
            // The four leading newlines push the description below the stat rows, which are drawn
            // at the same text origin.
            skillMessage = "\n\n\n\n";
            float length = 0f;
            int lines = 0;
            for (int i = 0; i < messageSplit.Length; i++)
            {
                length += font.MeasureString(messageSplit[i] + " ").X;
                if (length > 480)
                {
                    length = font.MeasureString(messageSplit[i] + " ").X;
                    skillMessage += "\n";
                    lines++;
                }
                skillMessage += messageSplit[i] + " ";
            }
            // Pads to two wrapped lines so the cast and cooldown rows sit at the same height for
            // short descriptions; past two lines no padding is added.
            for (int i = 0; i < 2 - lines; i++)
                skillMessage += "\n";
            // Castable abilities show cast time (or a blank line when passive) and cooldown, and a
            // cooldown of 0.2 or less is shown as "None".
            if (job.Ability is CastableAbility)
            {
                CastableAbility cast = (CastableAbility)job.Ability;
                if (cast.Trigger != Trigger.Passive)
                {
                    skillMessage += "\nCasttime: ";
                    if (cast.Casttime <= 0)
                        skillMessage += "Instant";
                    else
                        skillMessage += cast.Casttime;
                }
                else
                    skillMessage += "\n";
                if (cast.Cooldown <= 0.2)
                    skillMessage += "\nCooldown: None";
                else
                    skillMessage += "\nCooldown: " + (cast.Cooldown);
            }
            else
                skillMessage += "\n\n" + job.Ability.Trigger + " Ability";

            // The name draws at scale 0.5, so its width is halved to centre it, with the icon 25
            // px to its left and a 1 px underline of the same width below.
            float width = font.MeasureString(skillName).X;
            width *= .5f;
            // Icons sit in a 40 px column, one row per icon number starting at 1, e.g. Icon 3
            // reads y = 80.
            spriteBatch.Draw(ImageManager.GetMenuTexture(MenuTexture.AbilityIcons), new Vector2(position.X + size.X / 2 - width / 2 - 25, position.Y + 116), new Rectangle(0, 40 * (job.Ability.Icon - 1), 40, 40), white, rotation, Vector2.Zero, 0.5f, SpriteEffects.None, 0);
            spriteBatch.DrawString(font, skillName, new Vector2(position.X + size.X / 2 - width / 2, position.Y + 115), white, rotation, Vector2.Zero, 0.5f, SpriteEffects.None, 0);
            spriteBatch.Draw(blank, new Rectangle((int)(position.X + size.X / 2 - width / 2), position.Y + 135, (int)width, 1), white);
            spriteBatch.DrawString(font, skillMessage, new Vector2(position.X + 140, position.Y + 70), white, rotation, Vector2.Zero, 0.4f, SpriteEffects.None, 0);

            // Each arrow only shows when the cursor can move that way; the right arrow is the left
            // arrow's texture flipped horizontally.
            if (selectedJob[playerNumber] < nextJobs[playerNumber].Count - 1)
                spriteBatch.Draw(arrow, new Rectangle(position.X + 100 + size.X - 200, position.Y + 40, 40, size.Y - 80), null, white, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 1f);
            if (selectedJob[playerNumber] != 0)
                spriteBatch.Draw(arrow, new Rectangle(position.X + 60, position.Y + 40, 40, size.Y - 80), white);

            // The first 64×64 frame of the job image, scaled 1.75 to 112 px.
            spriteBatch.Draw(job.Image, new Vector2(position.X + 290, position.Y + 140), new Rectangle(0, 0, 64, 64), white, 0f, Vector2.Zero, 1.75f, SpriteEffects.None, 0);
        }

        /// <summary>
        /// Job choice only needs the job card.
        /// </summary>
        void DrawChoosingJob(int playerNumber, SpriteBatch spriteBatch)
        {
            DrawJobBox(playerNumber, spriteBatch);
        }

        /// <summary>
        /// Draws the second-ability card from prevAbilities with the same frame and layout as the
        /// job card, but the text starts two lines down, wraps at 600 and pads to four lines.
        /// </summary>
        void DrawChoosingAbility(int playerNumber, SpriteBatch spriteBatch)
        {
            Color white = new Color(255, 255, 255, (int)TransitionAlpha);
            SpriteFont font = ScreenManager.Font;
            Point position = Point.Zero;
            switch (playerNumber)
            {
                case 0: position = new Point(dead.X, dead.Y); break;
                case 1: position = new Point(dead.X + live.X * 2 + size.X, dead.Y); break;
                case 2: position = new Point(dead.X, dead.Y + live.Y * 2 + size.Y - 30); break;
                case 3: position = new Point(dead.X + live.X * 2 + size.X, dead.Y + live.Y * 2 + size.Y - 30); break;
            }
            int stars = ScreenManager.score[playerNumber];
            for (int i = 0; i < stars; i++)
                spriteBatch.Draw(ImageManager.GetMenuTexture(MenuTexture.icons2), new Vector2(position.X + size.X / 2 - stars * 26 / 2 + i * 26, position.Y + 250), new Rectangle(0, 40, 20, 20), white);
            spriteBatch.Draw(box, new Rectangle(position.X + 100, position.Y, size.X - 200, size.Y), white);


            string message = "Second Ability";
            Vector2 origin = new Vector2(font.MeasureString(message).X / 2, 0);
            spriteBatch.DrawString(font, message, new Vector2(position.X + size.X / 2, position.Y + 15), white, rotation, origin, 0.8f, SpriteEffects.None, 0);

            // The ability under the player's cursor; the cursor is kept within this list by the
            // left and right handling.
            Ability ability = prevAbilities[playerNumber].ElementAt(selectedAbility[playerNumber]);

            string name = ability.Name;
            string skillMessage = ability.Description;
            string[] messageSplit = skillMessage.Split(' ');
            skillMessage = "\n\n";
            float length = 0f;
            int lines = 0;
            for (int i = 0; i < messageSplit.Length; i++)
            {
                length += font.MeasureString(messageSplit[i] + " ").X;
                if (length > 600)
                {
                    length = font.MeasureString(messageSplit[i] + " ").X;
                    skillMessage += "\n";
                    lines++;
                }
                skillMessage += messageSplit[i] + " ";
            }
            for (int i = 0; i < 4 - lines; i++)
                skillMessage += "\n";
            if (ability is CastableAbility)
            {
                CastableAbility cast = (CastableAbility)ability;
                if(cast.Trigger != Trigger.Passive)
                {
                    skillMessage += "\nCasttime: ";
                    if (cast.Casttime <= 0)
                        skillMessage += "Instant";
                    else
                        skillMessage += cast.Casttime;
                }
                else
                    skillMessage += "\n";
                if(cast.Cooldown <= 0.2)
                    skillMessage += "\nCooldown: None";
                else
                    skillMessage += "\nCooldown: " + (cast.Cooldown);
            }
            else
                skillMessage += "\n\n" + ability.Trigger + " Ability";

            float width = font.MeasureString(name).X;
            width *= .5f;
            spriteBatch.Draw(ImageManager.GetMenuTexture(MenuTexture.AbilityIcons), new Vector2(position.X + size.X / 2 - width / 2 - 25, position.Y + 76), new Rectangle(0, 40 * (ability.Icon - 1), 40, 40), white, rotation, Vector2.Zero, 0.5f, SpriteEffects.None, 0);
            spriteBatch.DrawString(font, name, new Vector2(position.X + size.X / 2 - width / 2, position.Y + 75), white, rotation, Vector2.Zero, 0.5f, SpriteEffects.None, 0);
            spriteBatch.Draw(blank, new Rectangle((int)(position.X + size.X / 2 - width / 2), position.Y + 95, (int)width, 1), white);
            spriteBatch.DrawString(font, skillMessage, new Vector2(position.X + 140, position.Y+70), white, rotation, Vector2.Zero, 0.4f, SpriteEffects.None, 0);

            if (selectedAbility[playerNumber] < prevAbilities[playerNumber].Count - 1)
                spriteBatch.Draw(arrow, new Rectangle(position.X + 100 + size.X - 200, position.Y + 40, 40, size.Y - 80), null, white, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 1f);
            if (selectedAbility[playerNumber] != 0)                
                spriteBatch.Draw(arrow, new Rectangle(position.X + 60, position.Y + 40, 40, size.Y - 80), white);
        }

        /// <summary>
        /// Draws the team picker in a half-height frame with both arrows always shown, since team
        /// choice wraps both ways.
        /// </summary>
        void DrawChoosingTeam(int playerNumber, SpriteBatch spriteBatch)
        {
            Color white = new Color(255, 255, 255, (int)TransitionAlpha);
            SpriteFont font = ScreenManager.Font;
            Point position = Point.Zero;
            switch (playerNumber)
            {
                case 0: position = new Point(dead.X, dead.Y); break;
                case 1: position = new Point(dead.X + live.X * 2 + size.X, dead.Y); break;
                case 2: position = new Point(dead.X, dead.Y + live.Y * 2 + size.Y - 30); break;
                case 3: position = new Point(dead.X + live.X * 2 + size.X, dead.Y + live.Y * 2 + size.Y - 30); break;
            }
            int stars = ScreenManager.score[playerNumber];
            for (int i = 0; i < stars; i++)
                spriteBatch.Draw(ImageManager.GetMenuTexture(MenuTexture.icons2), new Vector2(position.X + size.X / 2 - stars * 26 / 2 + i * 26, position.Y + 250), new Rectangle(0, 40, 20, 20), white);

            // The frame is size.Y/2 tall and starts a quarter of the panel height down, e.g. 130
            // px tall starting 65 px down.
            spriteBatch.Draw(box, new Rectangle(position.X + 100, position.Y+size.Y/4, size.X - 200, size.Y/2), white);
            spriteBatch.Draw(arrow, new Rectangle(position.X + size.X-100, position.Y + 80, 20, (size.Y - 80)/2), null, white, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 1f);
            spriteBatch.Draw(arrow, new Rectangle(position.X + 80, position.Y + 80, 20, (size.Y - 80) / 2), white);

            // As in the job card, an empty job list is loaded again before indexing.
            if (nextJobs[playerNumber].Count <= 0)
                nextJobs[playerNumber] = getPath(selectedPath[playerNumber]).GetRound(ScreenManager.Round + ScreenManager.StartRound);
            Job job = nextJobs[playerNumber].ElementAt(selectedJob[playerNumber]);

            string message = "Choose your team";
            Vector2 origin = new Vector2(font.MeasureString(message).X / 2, 0);
            spriteBatch.DrawString(font, message, new Vector2(position.X + size.X / 2, position.Y + 15), white, rotation, origin, 0.8f, SpriteEffects.None, 0);

            // Each team shows its own region of the winning-screen texture; the origin is half
            // that region's size, so the banner is centred in the panel at half scale.
            switch (selectedTeam[playerNumber])
            {
                case 0: spriteBatch.Draw(ImageManager.GetMenuTexture(MenuTexture.winningScreen), new Vector2(position.X + size.X / 2, position.Y + size.Y / 2), new Rectangle(0,560,340,140), new Color(255, 255, 255, (int)TransitionAlpha),0,new Vector2(170,70), 0.5f, SpriteEffects.None, 0); break;
                case 1: spriteBatch.Draw(ImageManager.GetMenuTexture(MenuTexture.winningScreen), new Vector2(position.X + size.X / 2, position.Y + size.Y / 2), new Rectangle(540, 140, 270, 140), new Color(255, 255, 255, (int)TransitionAlpha), 0, new Vector2(135, 70), 0.5f, SpriteEffects.None, 0); break;
                case 2: spriteBatch.Draw(ImageManager.GetMenuTexture(MenuTexture.winningScreen), new Vector2(position.X + size.X / 2, position.Y + size.Y / 2), new Rectangle(540, 280, 430, 140), new Color(255, 255, 255, (int)TransitionAlpha), 0, new Vector2(215, 70), 0.5f, SpriteEffects.None, 0); break;
                case 3: spriteBatch.Draw(ImageManager.GetMenuTexture(MenuTexture.winningScreen), new Vector2(position.X + size.X / 2, position.Y + size.Y / 2), new Rectangle(340, 560, 500, 140), new Color(255, 255, 255, (int)TransitionAlpha), 0, new Vector2(250, 70), 0.5f, SpriteEffects.None, 0); break;
            }
        }

        /// <summary>
        /// Draws a confirmed player's summary: title, stars, team name, class and primary ability,
        /// and the second ability in later rounds.
        /// </summary>
        void DrawWaiting(int playerNumber, SpriteBatch spriteBatch)
        {
            SpriteFont font = ScreenManager.Font;
            Point position = Point.Zero;
            switch (playerNumber)
            {
                case 0: position = new Point(dead.X, dead.Y); break;
                case 1: position = new Point(dead.X + live.X * 2 + size.X, dead.Y); break;
                case 2: position = new Point(dead.X, dead.Y + live.Y * 2 + size.Y - 30); break;
                case 3: position = new Point(dead.X + live.X * 2 + size.X, dead.Y + live.Y * 2 + size.Y - 30); break;
            }
            string message = "Waiting...";
            Color white = new Color(255, 255, 255, (int)TransitionAlpha);
            Vector2 origin = new Vector2(font.MeasureString(message).X / 2, 0);
            spriteBatch.DrawString(font, message, new Vector2(position.X + size.X / 2, position.Y + 15), white, rotation, origin, 0.8f, SpriteEffects.None, 0);


            int stars = ScreenManager.score[playerNumber];
            for (int i = 0; i < stars; i++)
                spriteBatch.Draw(ImageManager.GetMenuTexture(MenuTexture.icons2), new Vector2(position.X + size.X / 2 - stars * 26 / 2 + i * 26, position.Y + 250), new Rectangle(0, 40, 20, 20), white);

            Character character = CharacterManager.Character((PlayerIndex)playerNumber);
            Job job = nextJobs[playerNumber].ElementAt(selectedJob[playerNumber]);

            string message2 = "Team: ";
            int team = selectedTeam[playerNumber];
            // In later rounds the team comes from the isPlaying entry, one less than stored; in
            // the first round it comes from the team cursor.
            if (ScreenManager.Round + ScreenManager.StartRound > ScreenManager.StartRound)
                team = CharacterManager.isPlaying[playerNumber]-1;
            switch (team)
            {
                case 0: spriteBatch.DrawString(font, "Blue", new Vector2(position.X + 122, position.Y + 102), new Color(150, 150, 255, (int)TransitionAlpha), 0, Vector2.Zero, 0.6f, SpriteEffects.None, 0); break;
                case 1: spriteBatch.DrawString(font, "Red", new Vector2(position.X + 122, position.Y + 102), new Color(255, 150, 150, (int)TransitionAlpha), 0, Vector2.Zero, 0.6f, SpriteEffects.None, 0); break;
                case 2: spriteBatch.DrawString(font, "Green", new Vector2(position.X + 122, position.Y + 102), new Color(150, 255, 150, (int)TransitionAlpha), 0, Vector2.Zero, 0.6f, SpriteEffects.None, 0); break;
                case 3: spriteBatch.DrawString(font, "Yellow", new Vector2(position.X + 122, position.Y + 102), new Color(255, 255, 150, (int)TransitionAlpha), 0, Vector2.Zero, 0.6f, SpriteEffects.None, 0); break;
            }
            message2 += "\nClass: " + job.Name;
            message2 += "\nPrimary: " + job.Ability.Name;
            // The second ability is only chosen after the first round, so the first round adds an
            // empty line instead.
            if (ScreenManager.Round + ScreenManager.StartRound > ScreenManager.StartRound)
            {
                Ability ability = character.PreviousAbility.ElementAt(selectedAbility[playerNumber]);
                message2 += "\nSecondary: " + ability.Name;
            }
            else
                message2 += "\n";

            spriteBatch.DrawString(font, message2, new Vector2(position.X + this.size.X / 2 - 160, position.Y + 100), white, rotation, origin, 0.6f, SpriteEffects.None, 0);
        }

        /// <summary>
        /// Draws a computer player's panel: stars higher up than on human panels, a "Computer n"
        /// title with n one-based, and the team from isPlaying.
        /// </summary>
        void DrawComputer(int playerNumber, SpriteBatch spriteBatch)
        {
            Color white = new Color(255, 255, 255, (int)TransitionAlpha);
            SpriteFont font = ScreenManager.Font;
            Point position = Point.Zero;
            switch (playerNumber)
            {
                case 0: position = new Point(dead.X, dead.Y); break;
                case 1: position = new Point(dead.X + live.X * 2 + size.X, dead.Y); break;
                case 2: position = new Point(dead.X, dead.Y + live.Y * 2 + size.Y - 30); break;
                case 3: position = new Point(dead.X + live.X * 2 + size.X, dead.Y + live.Y * 2 + size.Y - 30); break;
            }
            int stars = ScreenManager.score[playerNumber];
            for (int i = 0; i < stars; i++)
                spriteBatch.Draw(ImageManager.GetMenuTexture(MenuTexture.icons2), new Vector2(position.X + size.X / 2 - stars * 26 / 2 + i * 26, position.Y + 70), new Rectangle(0, 40, 20, 20), white);

            string computerNum = "Computer " + (playerNumber + 1);
            string message2 = "Team: ";
            // isPlaying is stored one above the team, so 0 gives -1 and no team name is drawn.
            switch (CharacterManager.isPlaying[playerNumber]-1)
            {
                case 0: spriteBatch.DrawString(font, "Blue", new Vector2(position.X + 122, position.Y + 102), new Color(150, 150, 255, (int)TransitionAlpha), 0, Vector2.Zero, 0.6f, SpriteEffects.None, 0); break;
                case 1: spriteBatch.DrawString(font, "Red", new Vector2(position.X + 122, position.Y + 102), new Color(255, 150, 150, (int)TransitionAlpha), 0, Vector2.Zero, 0.6f, SpriteEffects.None, 0); break;
                case 2: spriteBatch.DrawString(font, "Green", new Vector2(position.X + 122, position.Y + 102), new Color(150, 255, 150, (int)TransitionAlpha), 0, Vector2.Zero, 0.6f, SpriteEffects.None, 0); break;
                case 3: spriteBatch.DrawString(font, "Yellow", new Vector2(position.X + 122, position.Y + 102), new Color(255, 255, 150, (int)TransitionAlpha), 0, Vector2.Zero, 0.6f, SpriteEffects.None, 0); break;
            }
            Vector2 origin = new Vector2(font.MeasureString(computerNum).X / 2, 0);
            spriteBatch.DrawString(font, computerNum, new Vector2(position.X + size.X / 2, position.Y + 15), white, rotation, origin, 0.8f, SpriteEffects.None, 0);

            spriteBatch.DrawString(font, message2, new Vector2(position.X + this.size.X / 2 - 160, position.Y + 100), white, rotation, origin, 0.6f, SpriteEffects.None, 0);
        }

        /// <summary>
        /// Leaving to the main menu: switches music, stops the wind sound, resets round and scores,
        /// removes every character, then closes this screen and adds the main menu.
        /// </summary>
        void ConfirmExitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {

            MusicManager.ChangeSong(GameMusic.Menu1);
            SoundManager.RemoveSound(GameSound.Wind);
            ScreenManager.Round = 0;
            // A new array puts all four scores back to zero.
            ScreenManager.score = new int[4];
            CharacterManager.RemoveAllCharacters();
            ExitScreen();
            ScreenManager.AddScreen(new MainMenuScreen(), null);
        }
    }
}
