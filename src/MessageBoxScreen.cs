using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GrandClassMelee
{
    /// <summary>
    /// A popup message box screen, used to display "are you sure?" confirmation messages over the
    /// screen below it.
    /// </summary>
    class MessageBoxScreen : GameScreen
    {
        #region Fields

        string message;

        /// <summary>
        /// When true, the A and B buttons are drawn under the message with "Ok" and "Cancel".
        /// </summary>
        bool includeUsageText;

        #endregion

        #region Events

        /// <summary>
        /// Raised when the player selects; the box then closes. Cancel only closes it.
        /// </summary>
        public event EventHandler<PlayerIndexEventArgs> Accepted;

        #endregion

        #region Initialization

        /// <summary>
        /// Constructor automatically includes the standard "A=ok, B=cancel" usage text prompt.
        /// </summary>
        public MessageBoxScreen(string message)
            : this(message, true)
        { }


        /// <summary>
        /// Constructor lets the caller specify whether to include the standard "A=ok, B=cancel"
        /// usage text prompt.
        /// </summary>
        public MessageBoxScreen(string message, bool includeUsageText)
        {
            this.message = message;
            this.includeUsageText = includeUsageText;

            IsPopup = true;

            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }

        #endregion

        #region Handle Input

        /// <summary>
        /// Responds to user input, accepting or cancelling the message box.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;

            // We pass in our ControllingPlayer, which may either be null (to accept input from any
            // player) or a specific index. If we pass a null controlling player, the InputState
            // helper returns to us which player actually provided the input. We pass that through
            // to our Accepted event, so it can tell which player triggered it.
            if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
            {
                // Raise the accepted event, then exit the message box.
                if (Accepted != null)
                    Accepted(this, new PlayerIndexEventArgs(playerIndex));

                ExitScreen();
            }
            else if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
            {
                ExitScreen();
            }
        }

        #endregion

        #region Draw

        /// <summary>
        /// Draws the message box over the darkened screen below.
        /// </summary>
        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            SpriteFont font = ScreenManager.Font;

            // Darken down any other screens that were drawn beneath the popup.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3, spriteBatch);

            // The usage line holds the A button with "Ok" and the B button with "Cancel". The
            // spaces leave room for each button, drawn at half size over the start of its text.
            const string okText = "    Ok      ";
            const string cancelText = "    Cancel";

            // Centre the message (and the usage line under it) in the viewport.
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
            Vector2 textSize = font.MeasureString(message);
            Vector2 usageSize = font.MeasureString(okText + cancelText);
            if (includeUsageText)
            {
                textSize.X = Math.Max(textSize.X, usageSize.X);
                textSize.Y += usageSize.Y;
            }
            Vector2 textPosition = (viewportSize - textSize) / 2;

            // The background includes a border somewhat larger than the text itself.
            const int hPad = 32;
            const int vPad = 16;

            Rectangle backgroundRectangle = new Rectangle((int)textPosition.X - hPad,
                                                          (int)textPosition.Y - vPad,
                                                          (int)textSize.X + hPad * 2,
                                                          (int)textSize.Y + vPad * 2);

            // Fade the popup alpha during transitions.
            Color color = Color.White;
            color.A = TransitionAlpha;

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            // Draw the background rectangle.
            spriteBatch.Draw(ScreenManager.gradient, backgroundRectangle, color);

            // Draw the message box text.
            spriteBatch.DrawString(font, message, textPosition, color);

            if (includeUsageText)
            {
                Vector2 usagePosition = new Vector2(textPosition.X, textPosition.Y + textSize.Y - usageSize.Y);
                Vector2 cancelPosition = new Vector2(usagePosition.X + font.MeasureString(okText).X, usagePosition.Y);

                spriteBatch.Draw(ScreenManager.aButton, usagePosition + new Vector2(10, 10), null, color, 0, Vector2.Zero, 0.5f, SpriteEffects.None, 0);
                spriteBatch.DrawString(font, okText, usagePosition, color);

                spriteBatch.Draw(ScreenManager.bButton, cancelPosition + new Vector2(10, 10), null, color, 0, Vector2.Zero, 0.5f, SpriteEffects.None, 0);
                spriteBatch.DrawString(font, cancelText, cancelPosition, color);
            }

            spriteBatch.End();
        }

        #endregion
    }
}
