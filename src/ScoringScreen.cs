/*
 * Shows the result of a finished round as a popup over the game, then moves on by itself. Update
 * drives a timeline in milliseconds: past 2000 it adds one point per winner to
 * ScreenManager.score, and past 4000 it uses LoadingScreen to load the next screen. A menu-select
 * press jumps the clock to 3500. Draw shows a single player's number, a team label or a tie banner
 * cut from one texture, sliding the pieces with the screen transition.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GrandClassMelee
{
    class ScoringScreen : GameScreen
    {
        /// <summary>
        /// Indices of the round's winners; an empty list means a tie, and more than one winner is
        /// shown as a team.
        /// </summary>
        List<PlayerIndex> winner;
        int timePassed;
        /// <summary>
        /// winnerAwarded and done make the score award and the screen change happen once each,
        /// since Update keeps running past their thresholds.
        /// </summary>
        bool winnerAwarded;
        bool tieGame;
        bool done;
        int round;
        Texture2D winningScreen;
        Vector2 playerPosition;
        Vector2 numberPosition;
        Vector2 winsPosition;
        Vector2 tiePosition;

        public ScoringScreen(int round, List<PlayerIndex> Winner)
        {
            IsPopup = true;
            done = false;
            TransitionOnTime = TimeSpan.FromSeconds(1.0);
            TransitionOffTime = TimeSpan.FromSeconds(1.0);
            winner = Winner;
            winnerAwarded = false;
            this.round = round;
            playerPosition = new Vector2(100, 100);
            numberPosition = new Vector2(700, 100);
            winsPosition = new Vector2(500, 300);
            tiePosition = new Vector2(535, 200);
            if (Winner.Count == 0)
                tieGame = true;
            else
                tieGame = false;
        }

        public override void LoadContent()
        {
            winningScreen = ImageManager.GetMenuTexture(MenuTexture.winningScreen);
            base.LoadContent();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            timePassed += gameTime.ElapsedGameTime.Milliseconds;
            if (timePassed > 2000)
                if (!winnerAwarded)
                {
                    foreach (PlayerIndex index in winner)
                    {
                        ScreenManager.score[(int)index]++;
                    }
                    winnerAwarded = true;
                }
            if (timePassed > 4000)
            {
                if (!done)
                {
                    done = true;
                    // Round plus StartRound picks the next screen: in trial mode 5 or more ends
                    // the trial, otherwise 8 or more goes to the winning screen, and anything less
                    // goes to the next character menu. With StartRound 0 and Round 5 outside trial
                    // mode, 5 is below 8, so NextCharacterMenuScreen loads.
                    if (ScreenManager.IsTrial && (ScreenManager.Round + ScreenManager.StartRound) >= 5)
                        LoadingScreen.Load(ScreenManager, false, null, new BackgroundScreen(), new TrialOverScreen());
                    else if ((ScreenManager.Round + ScreenManager.StartRound) >= 8)
                        LoadingScreen.Load(ScreenManager, false, null, new BackgroundScreen(), new WinningScreen());
                    else
                        LoadingScreen.Load(ScreenManager, false, null, new BackgroundScreen(), new NextCharacterMenuScreen());
                }
            }
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha / 2, spriteBatch);
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            Color color = Color.White;
            color.A = TransitionAlpha;
            // Squaring TransitionPosition eases the slide: at 0.5 the factor is 0.25, so during
            // transition on the label sits 64 of its 256 pixels to the left.
            float adj = (float)Math.Pow(TransitionPosition, 2);
            Vector2 labelPosition = playerPosition;
            Vector2 number = numberPosition;
            if (winner.Count > 1)
                number.X -= 150;
            Vector2 wins = winsPosition;
            Vector2 tie = tiePosition;
            // While transitioning on, the pieces are offset to the sides; in any other state they
            // are offset along different directions.
            if (ScreenState == ScreenState.TransitionOn)
            {
                labelPosition.X -= adj * 256;
                number.X += adj * 512;
                wins.X += adj * 256;
                tie.X += adj * 512;
            }
            else
            {
                labelPosition.X += adj * 512;
                number.Y -= adj * 512;
                wins.Y += adj * 512;
                tie.X -= adj * 512;
            }
            if (!tieGame)
            {
                if (winner.Count > 1)
                {
                    spriteBatch.Draw(winningScreen, labelPosition, new Rectangle(490, 0, 340, 140), color);
                    // The team shown is the first winner's isPlaying value; when TeamLabel returns
                    // null the team name is left out but the team heading is still drawn.
                    Rectangle? label = TeamLabel(CharacterManager.isPlaying[(int)winner[0]]);
                    if (label != null) spriteBatch.Draw(winningScreen, number, label.Value, color);
                }
                else
                {
                    spriteBatch.Draw(winningScreen, labelPosition, new Rectangle(0, 0, 490, 140), color);
                    // Player digits sit side by side 108 pixels apart, indexed by PlayerIndex, so
                    // PlayerIndex.Three (value 2) uses x = 216.
                    spriteBatch.Draw(winningScreen, number, new Rectangle(108 * (int)winner[0], 141, 108, 140), color);
                }
                spriteBatch.Draw(winningScreen, wins, new Rectangle(0, 423, 390, 140), color);
            }
            else
            {
                spriteBatch.Draw(winningScreen, tie, new Rectangle(390, 423, 210, 140), color);
            }
            spriteBatch.End();
        }

        /// <summary>
        /// The part of the winning screen texture that names the team of an isPlaying value from
        /// 1 to 4; null for any other value.
        /// </summary>
        internal static Rectangle? TeamLabel(int isPlaying)
        {
            switch (isPlaying)
            {
                case 1: return new Rectangle(0 * 108, 564, 340, 140);
                case 2: return new Rectangle(540, 141, 270, 140);
                case 3: return new Rectangle(540, 282, 430, 140);
                case 4: return new Rectangle(340, 564, 500, 140);
            }
            return null;
        }

        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;
            // Jumping to 3500 is already past the award threshold, so the next Update still awards
            // the score once, and the screen change follows about 500 ms later; presses at or
            // after 3500 change nothing.
            if (input.IsMenuSelect(null, out playerIndex) && timePassed < 3500)
            {
                timePassed = 3500;
            }
            base.HandleInput(input);
        }
    }
}
