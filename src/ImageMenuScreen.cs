/*
 * Shows a sequence of full-screen menu images one at a time and lets the player step through them.
 * The constructor records the image names. LoadContent loads one texture per name from Images/Menu
 * into a ContentManager owned by this screen. Draw stretches the current texture with the
 * transition fade, and HandleInput moves the shared currentImage index; stepping past either end
 * with select or cancel closes the screen.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
namespace GrandClassMelee
{
    class ImageMenuScreen : GameScreen
    {
        ContentManager content;

        /// <summary>
        /// Parallel to imageName: index i holds the texture loaded for imageName[i].
        /// </summary>
        Texture2D[] images;
        String[] imageName;

        int currentImage;

        public ImageMenuScreen(params String[] imageName)
        {
            this.IsPopup = false;
            this.imageName = imageName;
            currentImage = 0;

            images = new Texture2D[imageName.Length];
            //transparency over time
            TransitionOnTime = TimeSpan.FromSeconds(1.0);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }


        public override void LoadContent()
        {
            // The manager is created only once, so a later LoadContent call reuses it.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            for (int i = 0; i < imageName.Length; i++)
                images[i] = content.Load<Texture2D>("Images/Menu/" + imageName[i]);
            base.LoadContent();
        }

        public override void UnloadContent()
        {
            // Releases the pictures when the screen is removed.
            content.Unload();
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            Rectangle screen = ScreenManager.GraphicsDevice.Viewport.Bounds;
            Color imgColor = Color.White;
            imgColor.A = TransitionAlpha;
            // The texture is stretched to the full viewport bounds whatever its own size.
            spriteBatch.Draw(images[currentImage], screen, imgColor);

            spriteBatch.End();
        }
        public override void HandleInput(InputState input)
        {
            if (this.IsActive)
            {
                // Left and right stop at the ends instead of exiting, and with a single image they
                // are ignored so only select or cancel act.
                if (imageName.Length > 1 && input.IsMenuRight(null, out _))
                {
                    currentImage++;
                    if (currentImage >= imageName.Length)
                        currentImage--;
                }
                else if (imageName.Length > 1 && input.IsMenuLeft(null, out _))
                {
                    currentImage--;
                    if (currentImage < 0)
                        currentImage++;
                }
                else if (input.IsMenuSelect(null, out _))
                {
                    // Select moves forward one page; on the last page the index is stepped back
                    // and the screen exits. For example, with three images select on index 2 gives
                    // 3, which returns to 2 and closes. With one image select closes at once.
                    currentImage++;
                    if (currentImage >= imageName.Length)
                    {
                        currentImage--;
                        ExitScreen();
                    }
                }
                else if (input.IsMenuCancel(null, out _))
                {
                    // Cancel mirrors select: on the first page the index returns to 0 and the
                    // screen exits.
                    currentImage--;
                    if (currentImage < 0)
                    {
                        currentImage++;
                        ExitScreen();
                    }
                }
            }
            base.HandleInput(input);
        }
    }
}
