/*
 * Provides the tutorial menu: five entries, four of which open an ImageMenuScreen with one or more
 * named pages, and one that goes back. The constructor wires each entry's Selected event to a
 * handler and sets entryHeight from the entry count. LoadContent fetches a background overlay.
 * HandleInput moves the selection with wrap-around and plays a sound for each action. Draw paints
 * the overlay before the base menu drawing.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


namespace GrandClassMelee
{
    /// <summary>
    /// The tutorial menu screen links to the rules, controls, class tree and credits pages.
    /// </summary>
    class TutorialMenuScreen : MenuScreen
    {
        Texture2D overlay;

        /// <summary>
        /// Constructor fills in the menu contents.
        /// </summary>
        public TutorialMenuScreen()
            : base("Tutorial")
        {
            // Create our menu entries.
            MenuEntry rulesTreeEntry = new MenuEntry("Game Rules");
            MenuEntry controlsTreeEntry = new MenuEntry("Controls");
            MenuEntry classTreeEntry = new MenuEntry("Class Tree");
            MenuEntry creditsTreeEntry = new MenuEntry("Credits");
            MenuEntry backEntry = new MenuEntry("Back");
            // Hook up menu event handlers.
            rulesTreeEntry.Selected += RulesTreeEntrySelected;
            controlsTreeEntry.Selected += ControlsTreeEntrySelected;
            classTreeEntry.Selected += ClassTreeEntrySelected;
            creditsTreeEntry.Selected += CreditsTreeEntrySelected;
            // Back goes to the screen's OnCancel handler rather than opening a page.
            backEntry.Selected += OnCancel;

            // Add entries to the menu.
            MenuEntries.Add(rulesTreeEntry);
            MenuEntries.Add(controlsTreeEntry);
            MenuEntries.Add(classTreeEntry);
            MenuEntries.Add(creditsTreeEntry);
            MenuEntries.Add(backEntry);
            // The starting height is 525, with 50 pixels between each entry.
            entryHeight = 525 - MenuEntries.Count * 50;
        }

        public override void LoadContent()
        {
            // The overlay is loaded through the game's shared ContentManager, not a manager owned
            // by this screen.
            overlay = ScreenManager.Game.Content.Load<Texture2D>("Images/Menu/BackgroundPortrait2");
            base.LoadContent();
        }

        void RulesTreeEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // The rules pages open as a single image screen, browsed in the listed order with
            // left, right or select.
            ScreenManager.AddScreen(new ImageMenuScreen("gamerulespage1", "gamerulespage2", "abilitymechanics"), null);
        }


        void ControlsTreeEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new ImageMenuScreen("controls"), null);
        }

        void ClassTreeEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new ImageMenuScreen("classtree"), null);
        }

        void CreditsTreeEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new ImageMenuScreen("credits"), null);
        }

        /// <summary>
        /// Moves the selection, selects an entry or cancels, playing a sound for each.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            // Up from the first entry wraps to the last, and down from the last wraps to the
            // first; each move plays the Move sound.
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
                // Select and cancel are only checked when no up or down press was seen this frame,
                // so a move takes precedence.
                if (input.IsMenuSelect(ControllingPlayer, out PlayerIndex playerIndex))
                {
                    SoundManager.PlaySound(GameSound.Select);
                    OnSelectEntry(selectedEntry, playerIndex);
                }
                else if (input.IsMenuCancel(ControllingPlayer, out PlayerIndex cancelPlayerIndex))
                {
                    SoundManager.PlaySound(GameSound.Back);
                    OnCancel(cancelPlayerIndex);
                }
            }
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            Color tint = new Color(255 * TransitionAlpha, 255 * TransitionAlpha, 255 * TransitionAlpha, TransitionAlpha);

            float scale = 1;
            // Drawn at the top-left corner at its native size; under Deferred sorting the 0.2
            // layer depth does not change the draw order.
            spriteBatch.Draw(overlay, Vector2.Zero, null, tint, 0, Vector2.Zero, scale, SpriteEffects.None, 0.2f);

            // Ending the batch here flushes the overlay before base.Draw runs, so anything
            // base.Draw renders lands on top of it.
            spriteBatch.End();

            base.Draw(gameTime, spriteBatch);
        }
    }
}
