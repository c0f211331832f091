/*
 * Shows a short countdown as a popup over the current screen, then removes itself. Update lowers a
 * millisecond timer and, on each tick, decrements count, calling ExitScreen once count reaches
 * zero. Draw picks the frame for the current count from a sprite sheet and slides it by the
 * transition position. HandleInput zeroes the timer, so a menu-select press brings the next tick
 * forward.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace GrandClassMelee
{
    class CountingScreen : GameScreen
    {
        #region Field

        /// <summary>
        /// Milliseconds left until count next drops.
        /// </summary>
        int timeUntilTick;

        /// <summary>
        /// Starts at 3 and keeps falling below zero while the exit transition plays; any value
        /// outside 1 to 3 draws the final frame.
        /// </summary>
        int count;

        Texture2D winningScreen;

        Vector2 countPosition;

        #endregion
        #region Initialization

        public CountingScreen()
        {
            IsPopup = true;
            TransitionOnTime = System.TimeSpan.FromSeconds(1.0);
            TransitionOffTime = System.TimeSpan.FromSeconds(1.5);

            count = 3;
            timeUntilTick = 1000;
        }

        public override void LoadContent()
        {
            winningScreen = ImageManager.GetMenuTexture(MenuTexture.winningScreen);
            // Subtracting 54 and 70, half of the 108 by 140 count frame, centres that frame in the
            // window.
            countPosition = new Vector2(ScreenManager.windowWidth / 2 - 54, ScreenManager.windowHeight / 2 - 70);

            base.LoadContent();
        }

        #endregion

        #region Update and Draw

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            timeUntilTick -= gameTime.ElapsedGameTime.Milliseconds;
            if (timeUntilTick <= 0)
            {
                // Later ticks come every 600 ms, sooner than the first one at 1000 ms.
                timeUntilTick = 600;
                count--;
                // The IsExiting check keeps ExitScreen from being called again on ticks that
                // happen during the exit transition.
                if (!IsExiting)
                {
                    if(count <= 0)
                        ExitScreen();
                }
            }

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            Color bgColor = Color.White;
            bgColor.A = TransitionAlpha;
            // Squaring eases the slide: a transition position of 0.5 gives 0.25 * 256 = 64 pixels
            // upward.
            float transitionOffset = (float)System.Math.Pow(TransitionPosition, 2);
            Vector2 position = countPosition;
            if (ScreenState == ScreenState.TransitionOn)
            {
                position.Y -= transitionOffset * 256;
            }
            else
            {
                position.Y -= transitionOffset * 256;
            }

            switch(count)
            {
                case 1:
                    spriteBatch.Draw(winningScreen, position, new Rectangle(0, 140, 108, 140), bgColor);
                    break;
                case 2:
                    spriteBatch.Draw(winningScreen, position, new Rectangle(108, 140, 108, 140), bgColor);
                    break;
                case 3:
                    spriteBatch.Draw(winningScreen, position, new Rectangle(216, 140, 108, 140), bgColor);
                    break;
                default:
                    spriteBatch.Draw(winningScreen, new Vector2(position.X - 150, position.Y), new Rectangle(600, 420, 370, 140), bgColor);
                    break;
            }


            spriteBatch.End();
        }

        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;
            if (input.IsMenuSelect(null, out playerIndex))
            {
                // Zero makes the next Update tick at once, since any elapsed time leaves the timer
                // at or below zero.
                timeUntilTick = 0;
            }

            base.HandleInput(input);
        }

        #endregion
    }
}
