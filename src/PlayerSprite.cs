using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GrandClassMelee
{
    /// <summary>
    /// The body of a character. The sheet has 64x64 frames, four to a row, and is stacked in
    /// blocks of four rows, one block per animation; inside a block the row is picked by facing
    /// as in DirectionalSprite (down, left, right, up). Block 0 walks (its first frame is the
    /// idle pose), block 1 is struck and dying, block 2 casts, block 3 swings the weapon.
    /// </summary>
    public class PlayerSprite : DirectionalSprite
    {
        #region Fields

        /// <summary>
        /// Frames in each row of the sheet, and rows (facings) in each animation block.
        /// </summary>
        const int sheetColumns = 4;
        const int blockRows = 4;

        const int walkBlock = 0;
        const int struckBlock = 1;
        const int castBlock = 2;
        const int attackBlock = 3;

        ScreenManager screenManager;

        CharacterState characterState;
        Vector2 position;
        Vector2 shadowPosition;
        float depth;

        public Color color;

        /// <summary>
        /// Drawn on the ground under the character, at ShadowPosition.
        /// </summary>
        public Texture2D shadow;

        /// <summary>
        /// Drawn over the shadow in the team's colour; null when teams are not in play.
        /// </summary>
        public Texture2D teamring;

        /// <summary>
        /// The frames of the current technique: X is the column and Y the animation block. The
        /// list loops for as long as the technique lasts.
        /// </summary>
        public List<Point> physicalAbilityList;

        /// <summary>
        /// Milliseconds each frame of physicalAbilityList is shown.
        /// </summary>
        public int physicalAnimationSpeed;

        #endregion

        #region Properties

        /// <summary>
        /// Changing the state starts its animation from the first frame.
        /// </summary>
        public CharacterState CharacterState
        {
            get { return characterState; }
            set
            {
                if (characterState != value)
                {
                    characterState = value;
                    ResetAnimation();
                }
            }
        }

        /// <summary>
        /// The top-left corner of the frame.
        /// </summary>
        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        /// <summary>
        /// The top-left corner of the shadow and team ring, which stay on the ground while leaping.
        /// </summary>
        public Vector2 ShadowPosition
        {
            get { return shadowPosition; }
            set { shadowPosition = value; }
        }

        /// <summary>
        /// The layer depth of the body. Update keeps it following Position.Y so that characters
        /// lower on the screen draw in front, on the same scale as the obstacles.
        /// </summary>
        public float Depth
        {
            get { return depth; }
            set { depth = value; }
        }

        /// <summary>
        /// The body box: the middle half of the frame, so its centre is the centre of the frame.
        /// </summary>
        public Rectangle Rectangle
        {
            get
            {
                return new Rectangle((int)position.X + frameSize.X / 4, (int)position.Y + frameSize.Y / 4,
                    frameSize.X / 2, frameSize.Y / 2);
            }
        }

        /// <summary>
        /// True once a one-shot animation (attack, dash, dying) has played through; a change of
        /// state clears it.
        /// </summary>
        public bool Done
        {
            get
            {
                return (characterState == CharacterState.Attacking || characterState == CharacterState.Dash ||
                    characterState == CharacterState.Dying) && Cycles >= 1;
            }
        }

        /// <summary>
        /// The column (X) and animation block (Y) to draw for the current state.
        /// </summary>
        Point SheetFrame
        {
            get
            {
                switch (characterState)
                {
                    case CharacterState.Walking:
                    case CharacterState.Strafing:
                        return new Point(currentFrame, walkBlock);
                    case CharacterState.Struck:
                        return new Point(0, struckBlock);
                    case CharacterState.Dying:
                        return new Point(currentFrame, struckBlock);
                    case CharacterState.Dead:
                        return new Point(sheetColumns - 1, struckBlock);
                    case CharacterState.Casting:
                        return new Point(currentFrame, castBlock);
                    case CharacterState.FinishCast:
                        return new Point(sheetColumns - 1, castBlock);
                    case CharacterState.Attacking:
                    case CharacterState.Dash:
                        // A finished swing holds its last frame until the state changes.
                        return new Point(Done ? sheetColumns - 1 : currentFrame, attackBlock);
                    case CharacterState.Parry:
                        // The same last frame the weapon is locked to while parrying.
                        return new Point(sheetColumns - 1, attackBlock);
                    case CharacterState.PhysicalAbility:
                        return physicalAbilityList[(timeSinceAnimation / physicalAnimationSpeed) % physicalAbilityList.Count];
                    default:
                        return new Point(0, walkBlock);
                }
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Until a technique sets its own frames, techniques play the weapon swing.
        /// </summary>
        public PlayerSprite(ScreenManager screenManager, Texture2D textureImage)
            : base(textureImage, new Point(64, 64), sheetColumns)
        {
            this.screenManager = screenManager;
            color = Color.White;
            physicalAbilityList = new List<Point>();
            for (int i = 0; i < sheetColumns; i++)
                physicalAbilityList.Add(new Point(i, attackBlock));
            physicalAnimationSpeed = millisecondsPerFrame;
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Advances the animation, turns a finished death into Dead, keeps the frame inside
        /// clientBounds and sets the depth from the new position.
        /// </summary>
        public void Update(GameTime gameTime, Rectangle clientBounds)
        {
            base.Update(gameTime);

            if (characterState == CharacterState.Dying && Done)
                CharacterState = CharacterState.Dead;

            position.X = MathHelper.Clamp(position.X, clientBounds.Left, clientBounds.Right - frameSize.X);
            position.Y = MathHelper.Clamp(position.Y, clientBounds.Top, clientBounds.Bottom - frameSize.Y);

            // The same scale as Obsticle.Depth: from .4 at the top of the screen to .2 at the
            // bottom.
            depth = ((1f - (position.Y / screenManager.windowHeight)) / 5f) + .2f;
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            Draw(gameTime, spriteBatch, 0, depth);
        }

        /// <summary>
        /// Draws the body raised by height (negative is up) at the given depth; the shadow and ring
        /// stay on the ground.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, float height, float depth)
        {
            DrawBlinking(gameTime, spriteBatch);
            Point frame = SheetFrame;
            spriteBatch.Draw(textureImage, new Vector2(position.X, position.Y + height),
                new Rectangle(frame.X * frameSize.X, frame.Y * blockRows * frameSize.Y + drawDirection, frameSize.X, frameSize.Y),
                color, 0f, Vector2.Zero, 1f, SpriteEffects.None, depth);
        }

        /// <summary>
        /// The hidden phase of blinking: only the shadow and team ring are drawn, just behind the
        /// body.
        /// </summary>
        public void DrawBlinking(GameTime gameTime, SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(shadow, shadowPosition, null, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, depth + .0002f);
            if (teamring != null)
                spriteBatch.Draw(teamring, shadowPosition, null, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, depth + .0001f);
        }

        #endregion
    }
}
