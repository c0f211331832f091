#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace GrandClassMelee
{
    /// <summary>
    /// The Game Class for Grand Class Melee
    /// </summary>
    public class GrandClassGame : Game
    {
        #region Variables
        // Instance of the GraphicsDeviceManager.
        GraphicsDeviceManager graphics;

        // Description of the width and height of the window.
        public float windowWidth = 1280;
        /// <summary>
        /// These floats are cast to int for the back buffer and the ScreenManager, so fractional
        /// values would be dropped.
        /// </summary>
        public float windowHeight = 720;

        // Holds the services for GamerServices...  include Guide.
        GamerServicesComponent gamer;

        // For the splash screen we have planned...
        public bool shouldDrawLogo;
        /// <summary>
        /// The logo is loaded here, but Draw never renders it.
        /// </summary>
        Texture2D logo;

        // Game Components...
        ScreenManager screenManager;
        /// <summary>
        /// Each manager is created before the ScreenManager is given references to them, and before
        /// any are added to Components.
        /// </summary>
        MusicManager musicManager;
        SoundManager soundManager;
        ImageManager imageManager;
        CharacterManager characterManager;

        // The Game's Main Spritebatch.
        SpriteBatch spriteBatch;

        // Counts the frames drawn each second.
        FPSCounter fpsCounter = new FPSCounter();
        #endregion

        #region Constructor / LoadContent
        /// <summary>
        /// Default Constructor for thr main GrandClassGame class.
        /// </summary>
        public GrandClassGame()
        {
            // Instantiate the graphics class.
            graphics = new GraphicsDeviceManager(this);

            // Instantiate the Gamer Server Component class.
            gamer = new GamerServicesComponent(this);

            // If the game should draw the splash screen.
            shouldDrawLogo = true;

            // Change the back buffer's properties.
            graphics.PreferredBackBufferWidth = (int)windowWidth;
            // On this console the preferred size is a request; the device may scale the buffer to
            // the output.
            graphics.PreferredBackBufferHeight = (int)windowHeight;

            // Tell the game where to look for resources.
            Content.RootDirectory = "Content";
            
            // Create all the new game components.
            screenManager = new ScreenManager(this);
            // CharacterManager needs the image and sound managers, so it is built after them.
            musicManager = new MusicManager(this);
            soundManager = new SoundManager(this);
            imageManager = new ImageManager(this);
            characterManager = new CharacterManager(this, imageManager, soundManager);

            // Pass the windowWidth and windowHeight to the ScreenManager.
            screenManager.windowWidth = (int)windowWidth;
            // The ScreenManager gets its own int copy of the size, so later changes to windowWidth
            // do not reach it.
            screenManager.windowHeight = (int)windowHeight;

            // Distribute Component resources.
            screenManager.MusicManager = musicManager;
            // The sound manager is never added to Components, so it gets no automatic Update or
            // Draw.
            screenManager.SoundManager = soundManager;
            screenManager.ImageManager = imageManager;
            screenManager.CharacterManager = characterManager;

            // Add the necessary components.
            Components.Add(screenManager);
            Components.Add(musicManager);
            Components.Add(imageManager);
            Components.Add(characterManager);
            // GamerServicesComponent must be in Components for Guide and the sign-in lists to
            // work.
            Components.Add(gamer);
        }
        #endregion
        #region Initialize
        /// <summary>
        /// Called at the beginning of the game.
        /// </summary>
        protected override void Initialize()
        {
            // Add the Splash Screen for Zalnoro.
            screenManager.AddScreen(new LogoScreen(), null);

            // Call the base initialize.
            base.Initialize();
        }
        #endregion
        #region LoadContent/UnloadContent
        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, for the logo.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            // Load the logo.
            logo = Content.Load<Texture2D>("Images/Menu/zalnoro");
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
            // Components are self-managing.
        }
        #endregion
        #region Update and Draw
        /// <summary>
        /// Update
        /// </summary>
        /// <param name="gameTime"></param>
        protected override void Update(GameTime gameTime)
        {
            // Call the Update() method.
            base.Update(gameTime);

            fpsCounter.Update(gameTime.ElapsedGameTime);
        }

        /// <summary>
        /// Draws the game.
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {
            // Clear the buffer.
            GraphicsDevice.Clear(Color.Black);

            // Call the base Draw().
            base.Draw(gameTime);

            // Draw the ScreenManager.
            screenManager.Draw(gameTime, spriteBatch);

            // Draw the frame rate, reading it once for this frame.
            spriteBatch.Begin();
            spriteBatch.DrawString(screenManager.Font, fpsCounter.FPS, Vector2.Zero, Color.White);
            spriteBatch.End();
        }
        #endregion

        // Check for trial status.
        public bool checkTrial()
        {
            // Return the trial status.
            if (Guide.IsTrialMode)
                return true;
            // This simply reflects Guide.IsTrialMode, which can change at runtime once the game is
            // bought.
            return false;
        }
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            // The using block disposes the game and its graphics device when Run returns.
            using (GrandClassGame game = new GrandClassGame())
            {
                // Run blocks until Exit is called, for example from the quit confirmation.
                game.Run();
            }
        }
    }
}
