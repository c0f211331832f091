// Stand-in for the console's controller (the Xbox 360 controller), a device this machine lacks.
// InputState's calls to GamePad find this class before MonoGame's. A connected pad is read through
// MonoGame's GamePad; where player one has no pad, player one's state is built from the keyboard:
// arrows = left stick and D-pad, I/J/K/L = right stick (up/left/down/right), Space = A,
// Backspace = B, X = X, Y = Y, E = right shoulder, Q = left shoulder, C = right trigger,
// Z = left trigger, Enter = Start, Escape = Back.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;

namespace GrandClassMelee
{
    public static class GamePad
    {
        static readonly Keys[] keys = { Keys.Up, Keys.Down, Keys.Left, Keys.Right, Keys.Space,
            Keys.Back, Keys.X, Keys.Y, Keys.E, Keys.Q, Keys.C, Keys.Z, Keys.Enter, Keys.Escape };
        static readonly Buttons[] buttons = { Buttons.DPadUp, Buttons.DPadDown, Buttons.DPadLeft,
            Buttons.DPadRight, Buttons.A, Buttons.B, Buttons.X, Buttons.Y, Buttons.RightShoulder,
            Buttons.LeftShoulder, Buttons.RightTrigger, Buttons.LeftTrigger, Buttons.Start, Buttons.Back };

        /// <summary>
        /// The pad's state; for player one without a pad, the keyboard's, reported as connected.
        /// Keys give full deflection: sticks at ±1, triggers at 1.
        /// </summary>
        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            GamePadState state = Microsoft.Xna.Framework.Input.GamePad.GetState(playerIndex);
            if (state.IsConnected || playerIndex != PlayerIndex.One)
                return state;

            KeyboardState keyboard = Keyboard.GetState();
            List<Buttons> pressed = new List<Buttons>();
            for (int i = 0; i < keys.Length; i++)
                if (keyboard.IsKeyDown(keys[i]))
                    pressed.Add(buttons[i]);

            return new GamePadState(
                new Vector2(Axis(keyboard, Keys.Right, Keys.Left), Axis(keyboard, Keys.Up, Keys.Down)),
                new Vector2(Axis(keyboard, Keys.L, Keys.J), Axis(keyboard, Keys.I, Keys.K)),
                keyboard.IsKeyDown(Keys.Z) ? 1f : 0f,
                keyboard.IsKeyDown(Keys.C) ? 1f : 0f,
                pressed.ToArray());
        }

        public static bool SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
        {
            return Microsoft.Xna.Framework.Input.GamePad.SetVibration(playerIndex, leftMotor, rightMotor);
        }

        /// <summary>
        /// 1 while only the plus key is down, -1 while only the minus key is, else 0.
        /// </summary>
        static float Axis(KeyboardState keyboard, Keys plus, Keys minus)
        {
            return (keyboard.IsKeyDown(plus) ? 1f : 0f) - (keyboard.IsKeyDown(minus) ? 1f : 0f);
        }
    }
}
