using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
namespace GrandClassMelee
{
    /// <summary>
    /// Helper class represents a single entry in a MenuScreen. By default this
    /// just draws the entry text string, but it can be customized to display menu
    /// entries in different ways. This also provides an event that will be raised
    /// when the menu entry is selected.
    /// </summary>
    class MenuEntry
    {
        #region Fields

        string text;

        float selectionFade;

        #endregion

        #region Properties


        /// <summary>
        /// Gets or sets the text of this menu entry.
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value; }
        }
        #endregion

        #region Events


        /// <summary>
        /// Event raised when the menu entry is selected.
        /// </summary>
        public event EventHandler<PlayerIndexEventArgs> Selected;

        public event EventHandler<PlayerIndexEventArgs> SelectedForward;

        public event EventHandler<PlayerIndexEventArgs> SelectedBackward;

        /// <summary>
        /// Method for raising the Selected event.
        /// </summary>
        protected internal virtual void OnSelectEntry(PlayerIndex playerIndex)
        {
            // With no handlers attached the raise is skipped, so selecting an unhooked entry does
            // nothing.
            if (Selected != null)
                Selected(this, new PlayerIndexEventArgs(playerIndex));
        }

        protected internal virtual void OnSelectForwardEntry(PlayerIndex playerIndex)
        {
            if (SelectedForward != null)
                SelectedForward(this, new PlayerIndexEventArgs(playerIndex));
        }
        protected internal virtual void OnSelectBackwardEntry(PlayerIndex playerIndex)
        {
            if (SelectedBackward != null)
                SelectedBackward(this, new PlayerIndexEventArgs(playerIndex));
        }
        #endregion

        #region Initialization


        /// <summary>
        /// Constructs a new menu entry with the specified text.
        /// </summary>
        public MenuEntry(string text)
        {
            Text = text;
        }


        #endregion

        #region Update and Draw


        /// <summary>
        /// Updates the menu entry.
        /// </summary>
        public virtual void Update(MenuScreen screen,
                                   bool isSelected, GameTime gameTime)
        {
            // At a rate of 8 per second, selectionFade goes from 0 to 1 in 1/8 s, about 8 frames
            // at 60 fps. It is clamped to 0..1 both ways.
            float fadeSpeed = (float)gameTime.ElapsedGameTime.TotalSeconds * 8;

            if (isSelected)
                selectionFade = Math.Min(selectionFade + fadeSpeed, 1);
            else
                selectionFade = Math.Max(selectionFade - fadeSpeed, 0);
        }

        /// <summary>
        /// Draws the menu entry. This can be overridden to customize the appearance.
        /// </summary>
        public virtual void Draw(MenuScreen screen, Vector2 position,
                                 bool isSelected, GameTime gameTime, SpriteBatch spriteBatch)
        {

            // boxed is always true here, so a selected entry is drawn enlarged with a dot on each
            // side.
            bool boxed = true;
            Color color;
            if (boxed)
                color = isSelected ? new Color(232, 224, 154) : new Color(242, 234, 194);
            else
                color = isSelected ? new Color(242, 234, 194) : new Color(242, 234, 194);

            // Pulsate the size of the selected menu entry.
            // Scale grows from 1.0 when unselected to 1.15 when fully selected, following
            // selectionFade.
            float pulsate = 1f + 0.14999999f * selectionFade;

            // Modify the alpha to fade text out during transitions.
            color = new Color(color.R, color.G, color.B, screen.TransitionAlpha);


            // Draw text and box, magnifying it if it's currently selected.
            ScreenManager Manager = screen.ScreenManager;
            SpriteFont font = Manager.Font;
            string drawing;
            if (boxed)
            {
                if (isSelected)
                    drawing = Text;
                else
                    drawing = Text;
            }
            else
                drawing = Text;
            // Half the measured size as origin centres the text on position, so scaling enlarges
            // it around that centre.
            Vector2 origin = font.MeasureString(drawing) / 2;

            if (boxed)
            {
                spriteBatch.DrawString(font, drawing, position, color, 0,
                                           origin, pulsate, 0, 0);

                if (isSelected)
                {
                    // For text width w at scale s, this dot's left edge lands (w/2 + 10)·s left of
                    // position, and the next one's lands (w/2 + 5)·s right of it. For example, w =
                    // 100 at s = 1.15 gives 69 pixels left and 63.25 right. Both dots are drawn 10
                    // pixels higher than the text.
                    spriteBatch.DrawString(font, ".", new Vector2(position.X, position.Y - 10), color, 0,
                                           new Vector2(font.MeasureString(Text).X / 2 + 10, origin.Y), pulsate, 0, 0);

                    spriteBatch.DrawString(font, ".", new Vector2(position.X, position.Y - 10), color, 0,
                                           new Vector2(-font.MeasureString(Text).X / 2 - 5, origin.Y), pulsate, 0, 0);
                }
            }
            else
                spriteBatch.DrawString(font, drawing, position, color, 0, origin, 1, 0, 0);
            if (!boxed)
                if (isSelected)
                    spriteBatch.Draw(Manager.blankTexture, new Rectangle((int)(position.X - origin.X - 10), (int)(position.Y - origin.Y), (int)font.MeasureString(Text).X + 20, (int)font.MeasureString(Text).Y), new Color(255, 255, 255, 50));
        }



        /// <summary>
        /// Queries how much space this menu entry requires.
        /// </summary>
        public virtual int GetHeight(MenuScreen screen)
        {
            // Only the font's line spacing is returned, so the 15% enlargement of a selected entry
            // gets no extra room.
            return screen.ScreenManager.Font.LineSpacing;
        }

        #endregion
    }
}
