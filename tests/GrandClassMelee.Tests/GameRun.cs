using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace GrandClassMelee.Tests
{
    /// <summary>
    /// Runs a GrandClassGame as the program wires it, a frame at a time on a steady 60 Hz clock, and
    /// presses keys as a player would on the keyboard stand-in for the controller.
    /// </summary>
    public sealed class GameRun : IDisposable
    {
        static readonly MethodInfo update = typeof(GrandClassGame).GetMethod("Update", BindingFlags.NonPublic | BindingFlags.Instance);
        static readonly MethodInfo draw = typeof(GrandClassGame).GetMethod("Draw", BindingFlags.NonPublic | BindingFlags.Instance);
        static readonly MethodInfo setKeys = typeof(Keyboard).GetMethod("SetKeys", BindingFlags.NonPublic | BindingFlags.Static);
        static readonly TimeSpan frame = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60);

        public readonly GrandClassGame Game = new GrandClassGame();
        TimeSpan total;

        public GameRun()
        {
            Hold();
            // The first frame creates the graphics device, initializes and loads content.
            Game.RunOneFrame();
        }

        public ScreenManager Screens
        {
            get { return Game.Components.OfType<ScreenManager>().Single(); }
        }

        public CharacterManager Characters
        {
            get { return Screens.CharacterManager; }
        }

        public GameScreen Top
        {
            get { return Screens.GetScreens().Last(); }
        }

        /// <summary>
        /// Updates and draws the game for the given number of frames.
        /// </summary>
        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                total += frame;
                GameTime gameTime = new GameTime(total, frame);
                update.Invoke(Game, new object[] { gameTime });
                draw.Invoke(Game, new object[] { gameTime });
            }
        }

        public void Seconds(double seconds)
        {
            Frames((int)(seconds * 60));
        }

        /// <summary>
        /// Keeps these keys down (none: all up) until the next call.
        /// </summary>
        public void Hold(params Keys[] keys)
        {
            setKeys.Invoke(null, new object[] { new List<Keys>(keys) });
        }

        /// <summary>
        /// Presses and releases each key in turn, a few frames apart.
        /// </summary>
        public void Press(params Keys[] keys)
        {
            foreach (Keys key in keys)
            {
                Hold(key);
                Frames(2);
                Hold();
                Frames(2);
            }
        }

        /// <summary>
        /// Runs frames until the top screen is a T, failing after the given seconds.
        /// </summary>
        public T WaitFor<T>(double seconds = 15) where T : GameScreen
        {
            for (int i = 0; i < seconds * 60; i++)
            {
                if (Top is T found && found.ScreenState == ScreenState.Active)
                    return found;
                Frames(1);
            }
            throw new Exception("Waited for " + typeof(T).Name + "; the screens are " +
                string.Join(", ", Screens.GetScreens().Select(s => s.GetType().Name + ":" + s.ScreenState)));
        }

        public void Dispose()
        {
            Hold();
            Game.Dispose();
        }
    }
}
