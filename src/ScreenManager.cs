using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

namespace GrandClassMelee
{
    /// <summary>
    /// Owns the stack of screens. The last screen in the list is the top one; it is updated first
    /// and drawn last.
    /// </summary>
    public class ScreenManager : DrawableGameComponent
    {

        #region Fields

        public MusicManager MusicManager;
        public SoundManager SoundManager;
        public ImageManager ImageManager;
        public CharacterManager CharacterManager;

        public WeatherStrength weather;
        public Direction weatherDirection;
        public Random random;

        JobManager jobManager;

        /// <summary>
        /// The options menu always sets both fields to the same value.
        /// </summary>
        public Season season, currentSeason;

        public int characters;
        List<GameScreen> screens = new List<GameScreen>();
        List<GameScreen> screensToUpdate = new List<GameScreen>();

        /// <summary>
        /// There is one score slot for each of the four PlayerIndex values.
        /// </summary>
        public int[] score = new int[4];
        public int Round = 0, StartRound = 0;

        InputState input = new InputState();

        /// <summary>
        /// Round length in milliseconds. -1 means unlimited, as the options menu sets it.
        /// </summary>
        public int gamePlayTimer = 120000;

        public int windowWidth = 1280;
        public int windowHeight = 720;

        SpriteFont font;
        public SpriteFont Font
        {
            get { return font; }
        }

        public Texture2D blankTexture;
        public Texture2D aButton;
        public Texture2D bButton;

        public Texture2D gradient;

        bool isInitialized;

        bool traceEnabled;

        #endregion
        #region Properties

        /// <summary>
        /// If true, the manager prints out a list of all the screens
        /// each time it is updated. This can be useful for making sure
        /// everything is being added and removed at the right times.
        /// </summary>
        public bool TraceEnabled
        {
            get { return traceEnabled; }
            set { traceEnabled = value; }
        }

        /// <summary>
        /// Gets whether or not the game is running in trial mode.
        /// </summary>
        public bool IsTrial
        {
            get { return Guide.IsTrialMode; }
        }

        #endregion

        public JobManager JobManager
        {
            get { return jobManager; }
        }
        #region Initialization

        /// <summary>
        /// Constructs a new screen manager component.
        /// </summary>
        public ScreenManager(Game game)
            : base(game)
        {
            // The job manager is created here but only gets its ImageManager in Initialize.
            jobManager = new JobManager(game);


            random = new Random();
            weather = WeatherStrength.None;
            weatherDirection = Direction.left;
        }


        /// <summary>
        /// Initializes the screen manager component.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // ImageManager must be assigned before Initialize runs, because the job manager
            // receives it only here.
            jobManager.ImageManager = ImageManager;
            jobManager.Initialize();
            // This flag is set after base.Initialize, which loads content. Screens added before
            // that load through the loop in LoadContent; screens added later load in AddScreen.
            isInitialized = true;
        }

        /// <summary>
        /// Load your graphics content.
        /// </summary>
        protected override void LoadContent()
        {
            // Load content belonging to the screen manager.
            ContentManager content = Game.Content;

            font = content.Load<SpriteFont>("Fonts/gamefont");
            blankTexture = content.Load<Texture2D>("Images/Menu/blank");
            gradient = content.Load<Texture2D>("Images/Menu/gradient");
            aButton = content.Load<Texture2D>("Images/Menu/aButton");
            bButton = content.Load<Texture2D>("Images/Menu/bButton");

            // Every content load resets the season to Random, whatever was chosen before.
            season = currentSeason = Season.Random;
                       
            // Tell each of the screens to load their content.
            foreach (GameScreen screen in screens)
            {
                screen.LoadContent();
            }
        }


        /// <summary>
        /// Unload your graphics content.
        /// </summary>
        protected override void UnloadContent()
        {
            // Tell each of the screens to unload their content.
            foreach (GameScreen screen in screens)
            {
                screen.UnloadContent();
            }
        }

        #endregion
        #region Update and Draw


        /// <summary>
        /// Allows each screen to run logic.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // Read the keyboard and gamepad.
            input.Update(gameTime);

            // Make a copy of the master screen list, to avoid confusion if
            // the process of updating one screen adds or removes others.
            screensToUpdate.Clear();

            foreach (GameScreen screen in screens)
                screensToUpdate.Add(screen);

            // While the game window is inactive, no screen receives input.
            bool otherScreenHasFocus = !Game.IsActive;
            bool coveredByOtherScreen = false;

            // Loop as long as there are screens waiting to be updated.
            while (screensToUpdate.Count > 0)
            {
                // Pop the topmost screen off the waiting list.
                GameScreen screen = screensToUpdate[screensToUpdate.Count - 1];

                // Popping from the end walks the screens from the top down. That order lets the
                // topmost active screen take the input.
                screensToUpdate.RemoveAt(screensToUpdate.Count - 1);

                // Update the screen.
                screen.Update(gameTime, otherScreenHasFocus,
                                        coveredByOtherScreen);
                                            
                // Screens that are transitioning off or hidden never take input and never cover
                // the screens below them.
                if (screen.ScreenState == ScreenState.TransitionOn ||
                    screen.ScreenState == ScreenState.Active)
                {
                    // If this is the first active screen we came across,
                    // give it a chance to handle input.
                    
                    if (!otherScreenHasFocus)
                    {
                        screen.HandleInput(input);

                        // Only one screen per frame handles input.
                        otherScreenHasFocus = true;
                    }

                    // If this is an active non-popup, inform any subsequent
                    // screens that they are covered by it.
                    if (!screen.IsPopup)
                        coveredByOtherScreen = true;
                }
            }

            // Print debug trace?
            if (traceEnabled)
                TraceScreens();
        }


        /// <summary>
        /// Collects the names of all the screens, for debugging.
        /// </summary>
        void TraceScreens()
        {
            List<string> screenNames = new List<string>();

            foreach (GameScreen screen in screens)
                screenNames.Add(screen.GetType().Name);
        }


        /// <summary>
        /// Draws every screen that is not hidden.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Screens are drawn bottom first, so higher screens draw over lower ones.
            foreach (GameScreen screen in screens)
            {
                if (screen.ScreenState == ScreenState.Hidden)
                    continue;

                screen.Draw(gameTime, spriteBatch);
            }

        }


        #endregion
        #region Public Methods


        /// <summary>
        /// Adds a new screen to the screen manager.
        /// </summary>
        public void AddScreen(GameScreen screen, PlayerIndex? controllingPlayer)
        {
            // Every service is wired in before LoadContent, so a screen can use them while
            // loading.
            screen.ControllingPlayer = controllingPlayer;
            screen.ScreenManager = this;
            screen.IsExiting = false;
            screen.MusicManager = MusicManager;
            screen.SoundManager = SoundManager;
            screen.ImageManager = ImageManager;
            screen.CharacterManager = CharacterManager;

            // If we have a graphics device, tell the screen to load content.
            if (isInitialized)
            {
                screen.LoadContent();
            }

            // The screen is added at the end of the list, which makes it the top screen.
            screens.Add(screen);
        }




        /// <summary>
        /// Removes a screen from the screen manager. You should normally
        /// use GameScreen.ExitScreen instead of calling this directly, so
        /// the screen can gradually transition off rather than just being
        /// instantly removed.
        /// </summary>
        public void RemoveScreen(GameScreen screen)
        {
            // If we have a graphics device, tell the screen to unload content.
            if (isInitialized)
            {
                screen.UnloadContent();
            }

            screens.Remove(screen);
            // Removing the screen from the pending list too means a screen removed during Update
            // is not updated later in the same frame.
            screensToUpdate.Remove(screen);
        }


        /// <summary>
        /// Expose an array holding all the screens. We return a copy rather
        /// than the real master list, because screens should only ever be added
        /// or removed using the AddScreen and RemoveScreen methods.
        /// </summary>
        public GameScreen[] GetScreens()
        {
            // Callers get a copy, so changing the array does not change the stack.
            return screens.ToArray();
        }


        /// <summary>
        /// Helper draws a translucent black fullscreen sprite, used for fading
        /// screens in and out, and for darkening the background behind popups.
        /// </summary>
        public void FadeBackBufferToBlack(int alpha, SpriteBatch spriteBatch)
        {
            Viewport viewport = GraphicsDevice.Viewport;

            spriteBatch.Begin();

            // The alpha is cast to a byte, so values outside 0 to 255 wrap.
            spriteBatch.Draw(blankTexture,
                             new Rectangle(0, 0, viewport.Width, viewport.Height),
                             new Color(0, 0, 0, (int)(byte)alpha));

            spriteBatch.End();
        }


        #endregion
    }
}
