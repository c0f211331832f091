/*
 * Keeps the current and previous GamePadState for each of the four controllers and turns them into
 * game queries: one-frame presses, held buttons, menu and action checks, stick vectors and
 * four-way facing directions. Update must run once per frame before any query. It moves the
 * current snapshot into the last one and then reads new states, and every press test compares
 * those two snapshots, so a second Update in the same frame would hide presses. Update also counts
 * down the per-pad rumble timers that Vibrate starts. Arrays are indexed by the integer value of
 * PlayerIndex, so indices 0 to 3 are players One to Four.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace GrandClassMelee
{
    /// <summary>
    /// Helper for reading input from the Gamepad over multiple frames.
    /// Tracks the current and previous state of up to 4 GamePads.
    /// </summary>
    public class InputState
    {
        /// <summary>
        /// Sizes every per-pad array; the Update loop and the any-player fallbacks both cover
        /// exactly four pads.
        /// </summary>
        public const int MaxInputs = 4;

        /// <summary>
        /// Refreshed by Update; the previous frame's snapshot sits in LastGamePadStates, and press
        /// detection needs both.
        /// </summary>
        public readonly GamePadState[] CurrentGamePadStates;
        public readonly GamePadState[] LastGamePadStates;

        /// <summary>
        /// Set true the first frame a pad reports connected and never cleared here. A pad that is
        /// now disconnected in CurrentGamePadStates but true here has therefore been unplugged.
        /// </summary>
        public readonly bool[] GamePadWasConnected;

        /// <summary>
        /// Direction values returned by the sector tests below.
        /// </summary>
        private Direction down = Direction.down;
        private Direction left = Direction.left;
        private Direction right = Direction.right;
        private Direction up = Direction.up;

        /// <summary>
        /// Remaining rumble time per pad in milliseconds, set by Vibrate and counted down in
        /// Update; at zero or below, Update switches that pad's motors off on every call.
        /// </summary>
        private int rumble1 = 0;
        private int rumble2 = 0;
        private int rumble3 = 0;
        private int rumble4 = 0;

        public InputState()
        {
            CurrentGamePadStates = new GamePadState[MaxInputs];
            LastGamePadStates = new GamePadState[MaxInputs];

            GamePadWasConnected = new bool[MaxInputs];
        }


        /// Reads the latest state of the Gamepad.
        public void Update(GameTime gameTime)
        {

            // Last must be copied before the new read, otherwise both arrays would hold the same
            // state and no press could be seen.
            for (int i = 0; i < MaxInputs; i++)
            {
                LastGamePadStates[i] = CurrentGamePadStates[i];
                CurrentGamePadStates[i] = GamePad.GetState((PlayerIndex)i);

                // Keep track of whether a gamepad has ever been
                // connected, so we can detect if it is unplugged.
                if (CurrentGamePadStates[i].IsConnected)
                {
                    GamePadWasConnected[i] = true;
                }
            }

            // Subtracts only the Milliseconds component of the elapsed time, which equals the
            // whole frame time for frames under one second. The motors stop on the first Update
            // after the timer reaches zero or below. With time 100 and 16 ms frames the timer goes
            // 100, 84, ... 4, -12, and the following Update turns the vibration off.
            if (rumble1 > 0)
                rumble1 -= gameTime.ElapsedGameTime.Milliseconds;
            else
                GamePad.SetVibration(PlayerIndex.One, 0, 0);

            if (rumble2 > 0)
                rumble2 -= gameTime.ElapsedGameTime.Milliseconds;
            else
                GamePad.SetVibration(PlayerIndex.Two, 0, 0);

            if (rumble3 > 0)
                rumble3 -= gameTime.ElapsedGameTime.Milliseconds;
            else
                GamePad.SetVibration(PlayerIndex.Three, 0, 0);

            if (rumble4 > 0)
                rumble4 -= gameTime.ElapsedGameTime.Milliseconds;
            else
                GamePad.SetVibration(PlayerIndex.Four, 0, 0);

        }
        /// <summary>
        /// Starts vibration at once with the same strength on both motors and stores time in
        /// milliseconds for Update to count down; a new call replaces any running timer for that
        /// pad.
        /// </summary>
        public void Vibrate(PlayerIndex playerIndex, int time, float vibrate)
        {
            switch(playerIndex)
            {
                case PlayerIndex.One:
                    rumble1 = time;
                    break;
                case PlayerIndex.Two:
                    rumble2 = time;
                    break;
                case PlayerIndex.Three:
                    rumble3 = time;
                    break;
                case PlayerIndex.Four:
                    rumble4 = time;
                    break;
            }
            GamePad.SetVibration(playerIndex, vibrate, vibrate);
        }

        /// <summary>
        /// Reports a press only on the frame the button goes from up to down. The four left-stick
        /// values act as virtual buttons that press when the axis crosses 0.3: Left.Y going from
        /// 0.1 to 0.5 counts as LeftThumbstickUp once, and moving on to 0.6 does not. With no
        /// controlling player, pads One to Four are tried in that order, and playerIndex ends up as
        /// the first pad that pressed, or as Four when none did.
        /// </summary>
        public bool IsNewButtonPress(Buttons button, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            if (controllingPlayer.HasValue)
            {
                playerIndex = controllingPlayer.Value;

                int i = (int)playerIndex;

                switch (button)
                {
                    case Buttons.LeftThumbstickDown:
                        return (CurrentGamePadStates[i].ThumbSticks.Left.Y < -0.3 && LastGamePadStates[i].ThumbSticks.Left.Y >= -0.3);
                    case Buttons.LeftThumbstickUp:
                        return (CurrentGamePadStates[i].ThumbSticks.Left.Y > 0.3 && LastGamePadStates[i].ThumbSticks.Left.Y <= 0.3);
                    case Buttons.LeftThumbstickLeft:
                        return (CurrentGamePadStates[i].ThumbSticks.Left.X < -0.3 && LastGamePadStates[i].ThumbSticks.Left.X >= -0.3);
                    case Buttons.LeftThumbstickRight:
                        return (CurrentGamePadStates[i].ThumbSticks.Left.X > 0.3 && LastGamePadStates[i].ThumbSticks.Left.X <= 0.3);
                    default:
                        return (CurrentGamePadStates[i].IsButtonDown(button) && LastGamePadStates[i].IsButtonUp(button));
                }
            }
            else
            {
                // Accept input from any player.
                return (IsNewButtonPress(button, PlayerIndex.One, out playerIndex) ||
                        IsNewButtonPress(button, PlayerIndex.Two, out playerIndex) ||
                        IsNewButtonPress(button, PlayerIndex.Three, out playerIndex) ||
                        IsNewButtonPress(button, PlayerIndex.Four, out playerIndex));
            }
        }
        /// Checks for a "menu select" new button press. 
        /// The controllingPlayer parameter specifies which player this
        /// is checking for. If null, this will accept input from any player
        /// When a button press is detected, the output playerIndex is set to the
        /// player index that provided the input.

        public bool IsMenuSelect(PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            // With a null player, playerIndex comes from the A check when it succeeds, otherwise
            // from the Start check.
            return IsNewButtonPress(Buttons.A, controllingPlayer, out playerIndex) ||
                   IsNewButtonPress(Buttons.Start, controllingPlayer, out playerIndex) ;
        }

        /// Checks for a "menu cancel" new button press. 
        /// The controllingPlayer parameter specifies which player this
        /// is checking for. If null, this will accept input from any player
        /// When a button press is detected, the output playerIndex is set to the
        /// player index that provided the input.

        public bool IsMenuCancel(PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            // Back is also one of the pause buttons, so one Back press makes both IsMenuCancel and
            // IsPauseGame true in the same frame.
            return IsNewButtonPress(Buttons.B, controllingPlayer, out playerIndex) ||
                   IsNewButtonPress(Buttons.Back, controllingPlayer, out playerIndex);
        }


        /// Checks for a "menu up" new button press

        public bool IsMenuUp(PlayerIndex? controllingPlayer)
        {
            // The reporting pad is discarded, so callers only learn that some allowed pad pressed
            // D-pad up or pushed the left stick past 0.3.
            PlayerIndex playerIndex;
            return IsNewButtonPress(Buttons.DPadUp, controllingPlayer, out playerIndex) ||
                   IsNewButtonPress(Buttons.LeftThumbstickUp , controllingPlayer, out playerIndex);
        }


        /// Checks for a "menu down" new button press.

        public bool IsMenuDown(PlayerIndex? controllingPlayer)
        {
            PlayerIndex playerIndex;
            return IsNewButtonPress(Buttons.DPadDown, controllingPlayer, out playerIndex) ||
                   IsNewButtonPress(Buttons.LeftThumbstickDown, controllingPlayer, out playerIndex);
        }

        /// Checks for a "menu left" new button press.

        public bool IsMenuLeft(PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            // D-pad left or the left stick crossing -0.3 on X, reported for one frame only.
            return IsNewButtonPress(Buttons.DPadLeft, controllingPlayer, out playerIndex) ||
                   IsNewButtonPress(Buttons.LeftThumbstickLeft, controllingPlayer, out playerIndex);
        }
        /// Checks for a "menu right" new button press.

        public bool IsMenuRight(PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            return IsNewButtonPress(Buttons.DPadRight, controllingPlayer, out playerIndex) ||
                   IsNewButtonPress(Buttons.LeftThumbstickRight, controllingPlayer, out playerIndex);
        }


        /// Checks for a "pause the game" new button press. 
        public bool IsPauseGame(PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            // Start is shared with IsMenuSelect, so callers that check both on the same frame see
            // both true for one press.
            return IsNewButtonPress(Buttons.Back, controllingPlayer, out playerIndex) ||
                   IsNewButtonPress(Buttons.Start, controllingPlayer, out playerIndex);
        }

        /// Determine if player is moving using the D-Pad or Left Thumb Stick
        public bool IsMoving(PlayerIndex controllingPlayer)
        {
            // Level check on the current state only, so it stays true every frame while held; the
            // stick counts past 0.15 on either axis, a smaller threshold than the 0.3 used for
            // menu presses.
            int i = (int)controllingPlayer;
            if (CurrentGamePadStates[i].ThumbSticks.Left.X > 0.15 || CurrentGamePadStates[i].ThumbSticks.Left.X < -0.15 ||
                CurrentGamePadStates[i].ThumbSticks.Left.Y > 0.15 || CurrentGamePadStates[i].ThumbSticks.Left.Y < -0.15 ||
                CurrentGamePadStates[i].DPad.Down == ButtonState.Pressed || CurrentGamePadStates[i].DPad.Left == ButtonState.Pressed ||
                CurrentGamePadStates[i].DPad.Right == ButtonState.Pressed || CurrentGamePadStates[i].DPad.Up == ButtonState.Pressed)
                return true;
            return false;
        }

        /// Determine if player is looking using the Right Thumb Stick
        public bool IsLooking(PlayerIndex controllingPlayer)
        {
            // Same 0.15 dead zone as IsMoving, applied to the right stick only.
            int i = (int)controllingPlayer;
            if (CurrentGamePadStates[i].ThumbSticks.Right.X > 0.15 || CurrentGamePadStates[i].ThumbSticks.Right.X < -0.15 ||
                CurrentGamePadStates[i].ThumbSticks.Right.Y > 0.15 || CurrentGamePadStates[i].ThumbSticks.Right.Y < -0.15)
                return true;
            return false;
        }

        /// Find the direction the player is looking
        public Direction? GetLookingDirection(PlayerIndex controllingPlayer, out bool isStrafing)
        {
            int i = (int)controllingPlayer;
            // Computed first; the moving branch below sets it to false, so strafing is only
            // reported while the right stick is active.
            isStrafing = this.isStrafing(controllingPlayer);


            Direction? direction = null;
            if (IsLooking(controllingPlayer))
            {
                // Splits the stick plane along its diagonals into four 90-degree sectors: X > -Y
                // selects the upper-right half and X > Y the lower-right half. For (0.8, 0.2) both
                // hold and the result is right; for (0.2, -0.8) only X > Y holds, giving down.
                if (CurrentGamePadStates[i].ThumbSticks.Right.X > -CurrentGamePadStates[i].ThumbSticks.Right.Y)
                {
                    if (CurrentGamePadStates[i].ThumbSticks.Right.X > CurrentGamePadStates[i].ThumbSticks.Right.Y)
                        direction = right;
                    else
                        direction = up;
                }
                else
                {
                    if (CurrentGamePadStates[i].ThumbSticks.Right.X > CurrentGamePadStates[i].ThumbSticks.Right.Y)
                        direction = down;
                    else
                        direction = left;
                }
            }
            else if (IsMoving(controllingPlayer))
            {
                // The D-pad takes priority over the left stick, and each diagonal resolves to one
                // side: Down+Right gives down, Down+Left left, Up+Left up, Up+Right right. Only
                // when none of these tests match does the left-stick sector decide.
                if ((CurrentGamePadStates[i].DPad.Down == ButtonState.Pressed && CurrentGamePadStates[i].DPad.Right == ButtonState.Pressed) ||
                    (CurrentGamePadStates[i].DPad.Down == ButtonState.Pressed && CurrentGamePadStates[i].DPad.Left == ButtonState.Released))
                    direction = down;
                else if ((CurrentGamePadStates[i].DPad.Left == ButtonState.Pressed && CurrentGamePadStates[i].DPad.Down == ButtonState.Pressed) ||
                         (CurrentGamePadStates[i].DPad.Left == ButtonState.Pressed && CurrentGamePadStates[i].DPad.Up == ButtonState.Released))
                    direction = left;
                else if ((CurrentGamePadStates[i].DPad.Up == ButtonState.Pressed && CurrentGamePadStates[i].DPad.Left == ButtonState.Pressed) ||
                         (CurrentGamePadStates[i].DPad.Up == ButtonState.Pressed && CurrentGamePadStates[i].DPad.Right == ButtonState.Released))
                    direction = up;
                else if ((CurrentGamePadStates[i].DPad.Right == ButtonState.Pressed && CurrentGamePadStates[i].DPad.Up == ButtonState.Pressed) ||
                         (CurrentGamePadStates[i].DPad.Right == ButtonState.Pressed && CurrentGamePadStates[i].DPad.Down == ButtonState.Released))
                    direction = right;
                else if (CurrentGamePadStates[i].ThumbSticks.Left.X > -CurrentGamePadStates[i].ThumbSticks.Left.Y)
                {
                    if (CurrentGamePadStates[i].ThumbSticks.Left.X > CurrentGamePadStates[i].ThumbSticks.Left.Y)
                        direction = right;
                    else
                        direction = up;
                }
                else
                {
                    if (CurrentGamePadStates[i].ThumbSticks.Left.X > CurrentGamePadStates[i].ThumbSticks.Left.Y)
                        direction = down;
                    else
                        direction = left;
                }
                isStrafing = false;
            }
            // Null only when neither stick passes its dead zone and no D-pad direction is held.
            return direction;
        }

        /// Find the direction the player is moving
        public Direction GetMovingDirection(PlayerIndex playerIndex)
        {
            // No dead-zone check: a stick at rest (0, 0) fails both comparisons and returns left,
            // so IsMoving is needed to tell rest from a real left push.
            int i = (int)playerIndex;
                if (CurrentGamePadStates[i].ThumbSticks.Left.X > -CurrentGamePadStates[i].ThumbSticks.Left.Y)
                {
                    if (CurrentGamePadStates[i].ThumbSticks.Left.X > CurrentGamePadStates[i].ThumbSticks.Left.Y)
                        return right;
                    else
                        return up;
                }
                else
                {
                    if (CurrentGamePadStates[i].ThumbSticks.Left.X > CurrentGamePadStates[i].ThumbSticks.Left.Y)
                        return down;
                    else
                        return left;
                }
        }

        /// Find the direction the player is looking
        public Direction GetLookingDirection(PlayerIndex playerIndex)
        {
            // Right-stick version of the same sector test, also without a dead zone; a centred
            // stick yields left.
            int i = (int)playerIndex;
                if (CurrentGamePadStates[i].ThumbSticks.Right.X > -CurrentGamePadStates[i].ThumbSticks.Right.Y)
                {
                    if (CurrentGamePadStates[i].ThumbSticks.Right.X > CurrentGamePadStates[i].ThumbSticks.Right.Y)
                        return right;
                    else
                        return up;
                }
                else
                {
                    if (CurrentGamePadStates[i].ThumbSticks.Right.X > CurrentGamePadStates[i].ThumbSticks.Right.Y)
                        return down;
                    else
                        return left;
                }
        }

        /// Determine if the player is strafing
        public bool isStrafing(PlayerIndex playerIndex)
        {
            // Strafing means the left stick's sector differs from the right stick's looking
            // direction. The left stick is not dead-zoned, so a centred left stick counts as left:
            // with the right stick at (0.9, 0) and the left stick idle the result is true. Without
            // an active right stick the result is false.
            int i = (int)playerIndex;
            if (IsLooking(playerIndex))
            {
                Direction direction = GetLookingDirection(playerIndex);

                if (CurrentGamePadStates[i].ThumbSticks.Left.X > -CurrentGamePadStates[i].ThumbSticks.Left.Y)
                    if (CurrentGamePadStates[i].ThumbSticks.Left.X > CurrentGamePadStates[i].ThumbSticks.Left.Y)
                        if (direction == right)
                            return false;
                        else
                            return true;
                    else
                        if (direction == up)
                            return false;
                        else
                            return true;
                else
                    if (CurrentGamePadStates[i].ThumbSticks.Left.X > CurrentGamePadStates[i].ThumbSticks.Left.Y)
                        if (direction == down)
                            return false;
                        else
                            return true;
                    else
                        if (direction == left)
                            return false;
                        else
                            return true;
            }

            return false;
        }

        /// <summary>
        /// A level test on the current state only, true every frame the button is held. The
        /// null-player fallback and its playerIndex output work as in IsNewButtonPress.
        /// </summary>
        public bool IsNewButtonHeldDown(Buttons button, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            if (controllingPlayer.HasValue)
            {
                playerIndex = controllingPlayer.Value;

                int i = (int)playerIndex;

                return (CurrentGamePadStates[i].IsButtonDown(button));
            }
            else
            {
                // Accept input from any player.
                return (IsNewButtonHeldDown(button, PlayerIndex.One, out playerIndex) ||
                        IsNewButtonHeldDown(button, PlayerIndex.Two, out playerIndex) ||
                        IsNewButtonHeldDown(button, PlayerIndex.Three, out playerIndex) ||
                        IsNewButtonHeldDown(button, PlayerIndex.Four, out playerIndex));
            }
        }
        /// Checks for the current status of the left thumbstick

        public Vector2 GetLeftVector(PlayerIndex playerIndex)
        {
            int index = (int)playerIndex;
            // Y is negated so that positive Y points down, as in screen coordinates. Held D-pad
            // directions then overwrite a component with a full 1 or -1; with opposite directions
            // held, Right and Down win because they are applied last. Stick (0.5, 0.5) becomes
            // (0.5, -0.5), and with DPadDown held it becomes (0.5, 1).
            Vector2 leftVector = new Vector2(CurrentGamePadStates[index].ThumbSticks.Left.X, -CurrentGamePadStates[index].ThumbSticks.Left.Y);
            if (IsNewButtonHeldDown(Buttons.DPadLeft, playerIndex, out playerIndex))
                leftVector.X = -1;
            if (IsNewButtonHeldDown(Buttons.DPadUp, playerIndex, out playerIndex))
                leftVector.Y = -1;
            if (IsNewButtonHeldDown(Buttons.DPadRight, playerIndex, out playerIndex))
                leftVector.X = 1;
            if (IsNewButtonHeldDown(Buttons.DPadDown, playerIndex, out playerIndex))
                leftVector.Y = 1;
            return leftVector;
        }


        /// Checks for the current status of the right thumbstick
        public Vector2 GetRightVector(PlayerIndex playerIndex)
        {
            int index = (int)playerIndex;
            // Y negated as in GetLeftVector, with no D-pad override and no dead zone.
            Vector2 rightVector = new Vector2(CurrentGamePadStates[index].ThumbSticks.Right.X, -CurrentGamePadStates[index].ThumbSticks.Right.Y);
            return rightVector;
        }

        /// <summary>
        /// Action checks for one pad, each accepting either a trigger or shoulder button or a face
        /// button, reported for one frame only.
        /// </summary>
        public bool isAttacking(PlayerIndex playerIndex)
        {
            return (IsNewButtonPress(Buttons.RightTrigger, playerIndex, out playerIndex) ||
                IsNewButtonPress(Buttons.A, playerIndex, out playerIndex));
        }

        public bool isDashing(PlayerIndex playerIndex)
        {
            return (IsNewButtonPress(Buttons.LeftTrigger, playerIndex, out playerIndex) ||
                (IsNewButtonPress(Buttons.B, playerIndex, out playerIndex)));
        }

        public bool isCasting1(PlayerIndex playerIndex)
        {
            return (IsNewButtonPress(Buttons.RightShoulder, playerIndex, out playerIndex) ||
                (IsNewButtonPress(Buttons.X, playerIndex, out playerIndex)));
        }

        public bool isCasting2(PlayerIndex playerIndex)
        {
            return (IsNewButtonPress(Buttons.LeftShoulder, playerIndex, out playerIndex) ||
                (IsNewButtonPress(Buttons.Y, playerIndex, out playerIndex)));
        }
    }

}
