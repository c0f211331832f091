using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GrandClassMelee
{
    /// <summary>
    /// Simple FPS counter that displays the number of fps the game is running at.
    /// </summary>
    class FPSCounter
    {
        #region Properties
        /// <summary>
        /// Gets the current FPS tally in a string
        /// </summary>
        public string FPS
        {
            // Each read counts one frame, so read FPS exactly once per drawn frame. Reading it
            // twice doubles the count.
            get
            {
                frameCounter++;
                return string.Format("fps: {0} ", frameRate);
            }
        }
        #endregion

        #region Fields
        int frameRate = 0;
        int frameCounter = 0;
        System.TimeSpan elapsedTime = System.TimeSpan.Zero;

        #endregion

        #region Methods


        public FPSCounter()
        {
            // Shows 60 until the first full second has been measured.
            frameRate = 60;
        }

        public void Update(System.TimeSpan elapsedGameTime)
        {
            elapsedTime += elapsedGameTime;
            // Subtracting one second, rather than resetting to zero, keeps the remainder. For
            // example, 1.016 s leaves 0.016 s toward the next count.
            if (elapsedTime > System.TimeSpan.FromSeconds(1))
            {
                elapsedTime -= System.TimeSpan.FromSeconds(1);
                frameRate = frameCounter;
                frameCounter = 0;
            }
        }
        #endregion
    }
}
