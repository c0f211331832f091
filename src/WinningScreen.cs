using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GrandClassMelee
{
    /// <summary>
    /// Screen shown after the last round. It names the winner, the winning team or a tie from the
    /// final scores, lists every player's score, and returns to the main menu on a press.
    /// </summary>
    internal class WinningScreen : GameScreen
    {

        #region Fields

        Texture2D winningScreen;

        /// <summary>
        /// The playing slots that share the highest score.
        /// </summary>
        List<PlayerIndex> winner;

        /// <summary>
        /// The winners' isPlaying value (team + 1) when they are all on one team, else 0. It and
        /// the score lines are kept from LoadContent, because the return to the menu clears the
        /// scores and characters while this screen is still fading out.
        /// </summary>
        int winningTeam;
        List<string> scoreLines;

        Vector2 playerPosition;
        Vector2 numberPosition;
        Vector2 winsPosition;
        Vector2 tiePosition;
        Vector2 scorePosition;

        #endregion

        #region Initialization


        /// <summary>
        /// Constructor.
        /// </summary>
        public WinningScreen()
        {
            // Set up the screen.
            IsPopup = false;
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);

            // The pieces of the result sit where the scoring screen puts them; the scores go
            // below.
            playerPosition = new Vector2(100, 100);
            numberPosition = new Vector2(700, 100);
            winsPosition = new Vector2(500, 300);
            tiePosition = new Vector2(535, 200);
            scorePosition = new Vector2(640, 480);
        }


        /// <summary>
        /// Loads the winning screen texture and finds the winners from the final scores.
        /// </summary>
        public override void LoadContent()
        {
            winningScreen = ImageManager.GetMenuTexture(MenuTexture.winningScreen);

            winner = new List<PlayerIndex>();
            int highScore = 0;
            for (int i = 0; i < 4; i++)
            {
                if (CharacterManager.isPlaying[i] > 0)
                {
                    // A higher score starts the list again; an equal one joins it.
                    if (ScreenManager.score[i] > highScore)
                    {
                        highScore = ScreenManager.score[i];
                        winner.Clear();
                    }
                    if (ScreenManager.score[i] == highScore)
                        winner.Add((PlayerIndex)i);
                }
            }

            // Teammates score together, so the winners are one team when they share its value.
            winningTeam = CharacterManager.isPlaying[(int)winner[0]];
            foreach (PlayerIndex index in winner)
                if (CharacterManager.isPlaying[(int)index] != winningTeam)
                    winningTeam = 0;

            // One line for the final score of every playing slot.
            scoreLines = new List<string>();
            for (int i = 0; i < 4; i++)
            {
                if (CharacterManager.isPlaying[i] > 0)
                {
                    string name = (CharacterManager.Character((PlayerIndex)i) is AI ? "Computer " : "Player ") + (i + 1);
                    scoreLines.Add(name + ": " + ScreenManager.score[i]);
                }
            }

            base.LoadContent();
        }

        #endregion
        #region Update and Draw

        /// <summary>
        /// One winner is shown as that player's win, winners on one team as that team's win, and
        /// winners on different teams as a tie. Alpha follows TransitionAlpha.
        /// </summary>
        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            SpriteFont font = ScreenManager.Font;

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            Color color = Color.White;
            color.A = TransitionAlpha;

            if (winner.Count == 1)
            {
                spriteBatch.Draw(winningScreen, playerPosition, new Rectangle(0, 0, 490, 140), color);
                spriteBatch.Draw(winningScreen, numberPosition, new Rectangle(108 * (int)winner[0], 141, 108, 140), color);
                spriteBatch.Draw(winningScreen, winsPosition, new Rectangle(0, 423, 390, 140), color);
            }
            else if (winningTeam > 0)
            {
                Vector2 teamLabelPosition = numberPosition;
                teamLabelPosition.X -= 150;
                spriteBatch.Draw(winningScreen, playerPosition, new Rectangle(490, 0, 340, 140), color);
                spriteBatch.Draw(winningScreen, teamLabelPosition, ScoringScreen.TeamLabel(winningTeam).Value, color);
                spriteBatch.Draw(winningScreen, winsPosition, new Rectangle(0, 423, 390, 140), color);
            }
            else
            {
                spriteBatch.Draw(winningScreen, tiePosition, new Rectangle(390, 423, 210, 140), color);
            }

            // The final scores, one line each, centred.
            Vector2 position = scorePosition;
            foreach (string line in scoreLines)
            {
                Vector2 origin = new Vector2(font.MeasureString(line).X / 2, 0);
                spriteBatch.DrawString(font, line, position, color, 0, origin, 0.6f, SpriteEffects.None, 0);
                position.Y += font.LineSpacing * 0.6f;
            }

            spriteBatch.End();
        }

        #endregion
        #region Handle Input


        /// <summary>
        /// On a select or cancel press, resets everything and goes to the main menu.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            if (IsActive)
            {
                PlayerIndex playerIndex;
                if (input.IsMenuSelect(null, out playerIndex) || input.IsMenuCancel(null, out playerIndex))
                    // Reset everything as the trial's end does, and go to the main menu.
                    TrialOverScreen.ReturnToMainMenu(this);
            }

            base.HandleInput(input);
        }
        #endregion
    }
}
