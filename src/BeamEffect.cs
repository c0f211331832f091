/*
 * Draws a beam that grows from a fixed point. Each Update lengthens it by movementSpeed. Draw
 * renders the left half of the current animation frame as a head at Position, and the right half
 * stretched to the current length, with both turned by Rotation. BeamRectangle gives an
 * axis-aligned box of the same length, offset for each direction. The object also holds stat
 * changes, a target and the owning PlayerIndex for other code to read.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GrandClassMelee
{
    public class BeamEffect : Effect
    {
        public StatChange[] statChanges;
        public Target target;
        public PlayerIndex PlayerIndex;

        /// <summary>
        /// Current beam length in pixels. The constructor sets it to 10, and it only grows, by
        /// movementSpeed on each Update.
        /// </summary>
        int distance;
        int movementSpeed;

        ProjectileTexture beam;
        public ProjectileTexture Beam
        {
            get { return beam; }
            set { beam = value; }
        }
        /// <summary>
        /// Maps Direction to the angle used by both draw calls. Right is 0 and angles turn
        /// clockwise on screen: down is pi/2, left is pi and up is 3pi/2. Any other direction falls
        /// back to 0.
        /// </summary>
        public float Rotation
        {
            get
            {
                switch (Direction)
                {
                    case Direction.up:
                        return MathHelper.PiOver2 * 3;
                    case Direction.down:
                        return MathHelper.PiOver2;
                    case Direction.left:
                        return MathHelper.PiOver2 * 2;
                    case Direction.right:
                        return 0f;
                    default:
                        return 0f;
                }
            }
        }

        /// <summary>
        /// Box sized from distance along the firing axis and three quarters of frameSize.Y across
        /// it. Example facing right with frameSize (64, 32) and distance 30: X = Position.X - 64, Y
        /// = Position.Y - 16, width 30, height 24. A direction outside the four cases returns
        /// Rectangle.Empty.
        /// </summary>
        public Rectangle BeamRectangle
        {
            get
            {
                Rectangle rect = Rectangle.Empty;
                switch (Direction)
                {
                    case Direction.up:
                        rect = new Rectangle((int)(Position.X - frameSize.Y / 2), (int)(Position.Y - distance) + frameSize.Y / 2, frameSize.Y * 3 / 4, distance);
                        break;
                    case Direction.down:
                        rect = new Rectangle((int)(Position.X - frameSize.X / 2), (int)Position.Y - frameSize.Y * 3 / 8, frameSize.Y * 3 / 4, distance);
                        break;
                    case Direction.left:
                        rect = new Rectangle((int)(Position.X - distance) + frameSize.X, (int)(Position.Y - frameSize.Y * 3 / 16), distance, frameSize.Y * 3 / 4);
                        break;
                    case Direction.right:
                        rect = new Rectangle((int)Position.X - frameSize.X, (int)(Position.Y - frameSize.Y / 2), distance, frameSize.Y * 3 / 4);
                        break;
                }
                return rect;
            }
        }

        public BeamEffect(StatChange[] statChanges, Target target, PlayerIndex index, Texture2D textureImage, Point frameSize, int sheetSize, Vector2 position, int movementSpeed, int animationTime, bool finishesAfterOneAnimation, ProjectileTexture beam)
            : base(textureImage, frameSize, sheetSize, position, Vector2.Zero, animationTime, finishesAfterOneAnimation)
        {
            this.PlayerIndex = index;
            this.statChanges = statChanges;
            this.target = target;
            this.movementSpeed = movementSpeed;
            this.distance = 10;
            this.Depth = 0;
            Beam = beam;
        }

        public override void Update(GameTime gameTime)
        {
            // There is no upper bound, so the beam keeps lengthening for as long as the effect is
            // updated.
            distance += movementSpeed;
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
                 // Head: the left half of the current frame, drawn at Position and rotated about
                 // its own centre.
                 spriteBatch.Draw(textureImage, new Rectangle((int)Position.X, (int)Position.Y, frameSize.X / 2, frameSize.Y), new Rectangle(frameSize.X * currentFrame, 0, frameSize.X / 2, frameSize.Y), Color.White, Rotation, new Vector2(frameSize.X / 2, frameSize.Y / 2), SpriteEffects.None, 0.2f);
                 // Body: the right half of the frame stretched to distance pixels. Its origin is
                 // the left edge at mid-height, so it extends from Position in the rotated
                 // direction as distance grows.
                 spriteBatch.Draw(textureImage, new Rectangle((int)Position.X, (int)Position.Y, distance, frameSize.Y), new Rectangle((frameSize.X / 2) + frameSize.X * currentFrame, 0, frameSize.X / 2, frameSize.Y), Color.White, Rotation, new Vector2(0, frameSize.Y / 2), SpriteEffects.None, 0.2f);
        }
    }
}
