/*
 * Sprite-sheet animation and drawing. Sprite advances currentFrame on a timer in Update, counts
 * full passes through the sheet in Cycles, and draws the current frame as a column with yOffset
 * picking the row. DirectionalSprite picks the row from its facing instead, and WeaponSprite adds
 * a position, per-facing hit boxes and a parry frame, drawing centred on that position. Frames
 * change only when Update runs; Draw only reads the current state.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace GrandClassMelee
{
    public class Sprite
    {
        public Point FrameSize
        {
            get { return frameSize; }
        }
        /// <summary>
        /// Used by constructors that take no frame duration; because Update compares strictly, each
        /// frame lasts more than 60 ms.
        /// </summary>
        private const int defaultMillisecondsPerFrame = 60;
        public Texture2D textureImage;
        protected Point frameSize;
        /// <summary>
        /// Row index, not pixels: Draw multiplies it by the frame height. It stays 0 unless the
        /// yOffset constructor sets it.
        /// </summary>
        private int yOffset;
        public int currentFrame;
        public float rotation;
        /// <summary>
        /// Frames in one row; currentFrame wraps to 0 on reaching this count.
        /// </summary>
        private int sheetSize;
        private int timeSinceLastFrame = 0;
        /// <summary>
        /// Milliseconds since the last ResetAnimation; Update only ever adds to it.
        /// </summary>
        public int timeSinceAnimation = 0;
        public int millisecondsPerFrame;
        private int cycles = 0;
        private Color color;

        public int Cycles
        {
            get { return cycles; }
            set { cycles = value; }
        }

        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        public Sprite(Texture2D textureImage, Point frameSize, int sheetSize)
            : this(textureImage, frameSize, sheetSize, defaultMillisecondsPerFrame)
        {
        }

        public Sprite(Texture2D textureImage, Point frameSize, int sheetSize, int millisecondsPerFrame) :
            base()
        {
            currentFrame = 0;
            this.textureImage = textureImage;
            this.frameSize = frameSize;
            this.sheetSize = sheetSize;
            this.millisecondsPerFrame = millisecondsPerFrame;
            color = Microsoft.Xna.Framework.Color.White;
        }

        /// <summary>
        /// Chains through the timing constructor, so this sprite also uses 60 ms per frame.
        /// </summary>
        public Sprite(Texture2D textureImage, int yOffset, Point frameSize, int sheetSize) :
            this(textureImage, frameSize, sheetSize, defaultMillisecondsPerFrame)
        {
            this.yOffset = yOffset;
            color = Microsoft.Xna.Framework.Color.White;
        }

        public virtual void Update(GameTime gameTime)
        {
            timeSinceAnimation += gameTime.ElapsedGameTime.Milliseconds;
            timeSinceLastFrame += gameTime.ElapsedGameTime.Milliseconds;
            // Leftover time is dropped when the counter resets: at 60 ms per frame and 16 ms
            // updates, the frame changes after 64 ms and the extra 4 ms are lost.
            if (timeSinceLastFrame > millisecondsPerFrame)
            {
                timeSinceLastFrame = 0;
                ++currentFrame;
                if (currentFrame >= sheetSize)
                {
                    currentFrame = 0;
                    ++cycles;
                }
            }
        }

        /// <summary>
        /// Draws a caller-chosen source rectangle with the sprite's color and flip, ignoring
        /// currentFrame and yOffset.
        /// </summary>
        public virtual void Draw(GameTime gameTime, Rectangle drawRectangle, SpriteBatch spriteBatch,
                                 Vector2 position, SpriteEffects spriteEffect, float depth)
        {
            spriteBatch.Draw(textureImage, position, drawRectangle, color, 0f, Vector2.Zero, 1f, spriteEffect, depth);
        }

        public virtual void Draw(GameTime gameTime, SpriteBatch spriteBatch, Vector2 position, Vector2 origin, float depth)
        {
            // With 39 by 39 frames, frame 2 of row 1 reads (78, 39, 39, 39). The depth passed in
            // is lowered by 0.0001.
            spriteBatch.Draw(textureImage, position, new Rectangle(currentFrame * frameSize.X, frameSize.Y * yOffset, frameSize.X, frameSize.Y), color,
                0f, origin, 1f, SpriteEffects.None, depth - 0.0001f);
        }

        /// <summary>
        /// Clears both timers and the cycle count along with the frame, so Cycles restarts from 0.
        /// </summary>
        public void ResetAnimation()
        {
            timeSinceLastFrame = 0;
            timeSinceAnimation = 0;
            cycles = 0;
            currentFrame = 0;
        }
    }

    public class DirectionalSprite : Sprite
    {
        private Direction direction;

        public Direction Direction
        {
            get { return direction; }
            set { direction = value; }
        }

        /// <summary>
        /// Pixel Y of the sheet row for the facing, with down, left, right and up as rows 0 to 3;
        /// with 98-pixel frames, right gives 196.
        /// </summary>
        public int drawDirection
        {
            get
            {
                switch (direction)
                {
                    case Direction.down:
                        return 0;
                    case Direction.left:
                        return frameSize.Y;
                    case Direction.right:
                        return frameSize.Y * 2;
                    case Direction.up:
                        return frameSize.Y * 3;
                    default:
                        return 0;
                }
            }
        }

        public DirectionalSprite(Texture2D textureImage, Point frameSize, int sheetSize)
            : base(textureImage, frameSize, sheetSize)
        {
            direction = Direction.down;
        }

        /// <summary>
        /// Always draws in white, ignoring the sprite's Color; the overload below takes a tint.
        /// </summary>
        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch, Vector2 position, Vector2 origin, float depth)
        {
            spriteBatch.Draw(textureImage, position, new Rectangle(currentFrame * frameSize.X,
                drawDirection, frameSize.X, frameSize.Y), Color.White,
                0f, origin, 1f, SpriteEffects.None, depth - 0.0001f);
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, Vector2 position, Vector2 origin, float depth, Color color)
        {
            spriteBatch.Draw(textureImage, position, new Rectangle(currentFrame * frameSize.X,
                drawDirection, frameSize.X, frameSize.Y), color,
                0f, origin, 1f, SpriteEffects.None, depth - 0.0001f);
        }
    }

    public class WeaponSprite : DirectionalSprite
    {
        private Vector2 position;
        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }
        /// <summary>
        /// Hit box placed beside Position on the facing side with fixed sizes; the default case is
        /// a half-frame-sized box at Position.
        /// </summary>
        public Rectangle Rectangle
        {
            get
            {
                switch (Direction)
                {
                    case Direction.down:
                        return new Rectangle((int)Position.X - 12, (int)Position.Y + 12, 42, 30);
                    case Direction.left:
                        // left
                        return new Rectangle((int)Position.X - 40, (int)Position.Y, 32, 42);
                    case Direction.right:
                        // right
                        return new Rectangle((int)Position.X + 10, (int)Position.Y - 30, 32, 42);
                    case Direction.up:
                        return new Rectangle((int)Position.X -30, (int)Position.Y - 40, 42, 36);
                    default:
                        return new Rectangle((int)Position.X, (int)Position.Y, FrameSize.X / 2, FrameSize.Y / 2);
                }
            }
        }

        /// <summary>
        /// Placed like Rectangle but narrower across the facing, e.g. 20 instead of 42 wide when
        /// facing down.
        /// </summary>
        public Rectangle DashRectangle
        {
            get
            {
                switch (Direction)
                {
                    case Direction.down:
                        return new Rectangle((int)Position.X - 12, (int)Position.Y + 12, 20, 30);
                    case Direction.left:
                        //left
                        return new Rectangle((int)Position.X - 40, (int)Position.Y, 32, 20);
                    case Direction.right:
                        //right
                        return new Rectangle((int)Position.X + 10, (int)Position.Y - 8, 32, 20);
                    case Direction.up:
                        return new Rectangle((int)Position.X - 8, (int)Position.Y - 40, 20, 36);
                    default:
                        return new Rectangle((int)Position.X, (int)Position.Y, FrameSize.X / 2, FrameSize.Y / 2);
                }
            }
        }
        /// <summary>
        /// 98 by 98 frames, 4 per row, at the default frame time.
        /// </summary>
        public WeaponSprite(Texture2D textureImage)
            : base(textureImage, new Point(98, 98), 4)
        {

        }

        public WeaponSprite(Texture2D textureImage, Point frameSize, int sheetSize)
            : base(textureImage, frameSize, sheetSize)
        {
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, float depth, bool isParry)
        {
            // Parry forces frame 3, the last of a 4-frame sheet; the field stays set, so Update
            // carries on from it.
            if (isParry)
                currentFrame = 3;
            // The base Draw subtracts 0.0001, so up and right land exactly at depth while down and
            // left land 0.0001 below; the half-frame origin centres the image on Position.
            if (Direction == Direction.up || Direction == Direction.right)
                base.Draw(gameTime, spriteBatch, Position, new Vector2(FrameSize.X / 2, FrameSize.Y / 2), depth + 0.0001f);
            else
                base.Draw(gameTime, spriteBatch, Position, new Vector2(FrameSize.X / 2, FrameSize.Y / 2), depth);
        }
    }
}
