using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GrandClassMelee
{
    /// <summary>
    /// Base class for screens that contain a menu of options. The user can move up and down to
    /// select an entry, select it, step it left or right, or cancel to back out of the screen.
    /// </summary>
    internal abstract class MenuScreen : GameScreen
    {
        #region Fields

        protected List<MenuEntry> menuEntries = new List<MenuEntry>();
        protected int selectedEntry = 0;

        /// <summary>
        /// The entries are drawn from 150 + entryHeight down, one entry height apart.
        /// </summary>
        protected int entryHeight;

        string menuTitle;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the list of menu entries, so derived classes can add or change the menu contents.
        /// </summary>
        protected IList<MenuEntry> MenuEntries
        {
            get { return menuEntries; }
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Constructor.
        /// </summary>
        public MenuScreen(string menuTitle)
        {
            this.menuTitle = menuTitle;

            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        #endregion

        #region Handle Input

        /// <summary>
        /// Responds to user input, changing the selected entry and accepting, stepping or
        /// cancelling the menu.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            // Move to the previous menu entry? Moving past either end wraps around.
            if (input.IsMenuUp(ControllingPlayer))
            {
                SoundManager.PlaySound(GameSound.Move);
                selectedEntry--;

                if (selectedEntry < 0)
                    selectedEntry = menuEntries.Count - 1;
            }
            // Move to the next menu entry?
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

                // The ControllingPlayer may be null, to accept input from any player; the
                // InputState helper then returns which player actually provided the input.
                if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
                {
                    SoundManager.PlaySound(GameSound.Select);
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
                    OnSelectForwardEntry(selectedEntry, playerIndex);
                }
                else if (input.IsMenuLeft(ControllingPlayer, out playerIndex))
                {
                    SoundManager.PlaySound(GameSound.Select);
                    OnSelectBackwardEntry(selectedEntry, playerIndex);
                }
            }
        }


        /// <summary>
        /// Handler for when the user has chosen a menu entry.
        /// </summary>
        protected virtual void OnSelectEntry(int entryIndex, PlayerIndex playerIndex)
        {
            menuEntries[entryIndex].OnSelectEntry(playerIndex);
        }

        /// <summary>
        /// Handler for when the user steps a menu entry right.
        /// </summary>
        protected virtual void OnSelectForwardEntry(int entryIndex, PlayerIndex playerIndex)
        {
            menuEntries[entryIndex].OnSelectForwardEntry(playerIndex);
        }

        /// <summary>
        /// Handler for when the user steps a menu entry left.
        /// </summary>
        protected virtual void OnSelectBackwardEntry(int entryIndex, PlayerIndex playerIndex)
        {
            menuEntries[entryIndex].OnSelectBackwardEntry(playerIndex);
        }


        /// <summary>
        /// Handler for when the user has cancelled the menu.
        /// </summary>
        protected virtual void OnCancel(PlayerIndex playerIndex)
        {
            ExitScreen();
        }


        /// <summary>
        /// Helper overload makes it easy to use OnCancel as a MenuEntry event handler.
        /// </summary>
        protected void OnCancel(object sender, PlayerIndexEventArgs e)
        {
            OnCancel(e.PlayerIndex);
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Updates the menu.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Update each nested MenuEntry object.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                bool isSelected = IsActive && (i == selectedEntry);

                menuEntries[i].Update(this, isSelected, gameTime);
            }
        }


        /// <summary>
        /// Draws the menu title and entries, centred on the window.
        /// </summary>
        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            SpriteFont font = ScreenManager.Font;

            Vector2 position = new Vector2(ScreenManager.windowWidth / 2, 150 + entryHeight);

            // Make the menu slide into place during transitions, using a power curve to make
            // things look more interesting (this makes the movement slow down as it nears the
            // end).
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            if (ScreenState == ScreenState.TransitionOn)
                position.X -= transitionOffset * 256;
            else
                position.X += transitionOffset * 512;

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            // Draw each menu entry in turn.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuEntry menuEntry = menuEntries[i];

                bool isSelected = IsActive && (i == selectedEntry);

                menuEntry.Draw(this, position, isSelected, gameTime, spriteBatch);

                position.Y += menuEntry.GetHeight(this);
            }

            // Draw the menu title, raised while transitioning.
            Vector2 titlePosition = new Vector2(ScreenManager.windowWidth / 2, 80);
            Vector2 titleOrigin = font.MeasureString(menuTitle) / 2;
            Color titleColor = new Color(242, 234, 194);
            titleColor.A = TransitionAlpha;
            float titleScale = 1.25f;

            titlePosition.Y -= transitionOffset * 100;

            spriteBatch.DrawString(font, menuTitle, titlePosition, titleColor, 0,
                                   titleOrigin, titleScale, SpriteEffects.None, 0);

            spriteBatch.End();
        }

        #endregion
    }
}
