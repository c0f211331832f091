using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace GrandClassMelee
{
    /// <summary>
    /// Animates a sprite which is a horizontal strip of frames.
    /// </summary>
    public class Effect : DirectionalSprite
    {

        #region Fields

        Vector2 position;
        float depth;
        Vector2 movementVector;
        
        /// <summary>
        /// The amount of time in milliseconds until the effect is removed
        /// </summary>
        int timer;

        /// <summary>
        /// The amount of time in milliseconds that the effect should last
        /// </summary>
        int animationTime;



        /// <summary>
        /// How high off the ground to start at
        /// </summary>
        public float height;

        /// <summary>
        /// How high off the ground the effect currently is
        /// </summary>
        public float currentHeight;

        bool isDone;

        /// <summary>
        /// Whether the effect is removed after one full animation
        /// </summary>
        bool finishes;

        bool fixedDepth;

        #endregion

        public Vector2 Position
        {
            get
            {
                return position;
            }
            set
            {
                position = value;
            }
        }

        /// <summary>
        /// The collision area is the middle two thirds of a frame, centred on position. A 90x90
        /// frame gives a 60x60 box.
        /// </summary>
        public virtual Rectangle Rectangle
        {
            get
            {
                return new Rectangle((int)(position.X - frameSize.X / 3),
                        (int)(position.Y - frameSize.Y / 3),
                        frameSize.X * 2 / 3,
                        frameSize.Y * 2 / 3);
            }
        }

        public Vector2 MiddlePosition
        {
            get
            {
                Rectangle rectangle = Rectangle;
                return new Vector2(rectangle.X + rectangle.Width / 2, rectangle.Y + rectangle.Height / 2);
            }
        }

        public Vector2 MovementVector
        {
            get
            {
                return movementVector;
            }
            set
            {
                movementVector = value;
            }
        }

        public bool ToBeDeleted
        {
            get
            {
                return isDone;
            }
            set
            {
                isDone = value;
            }
        }

        public float Depth
        {
            get { return depth; }
            set { depth = value; }
        }

        public int Timer
        {
            get
            {
                return timer;
            }
            set
            {
                timer = value;
            }
        }

        public bool Finishes
        {
            get
            {
                return finishes;
            }
        }


        #region Constructors
        
        /// <summary>
        /// Creates an effect that moves with a constant Vector
        /// </summary>
        /// <param name="textureImage">The image of the effect</param>
        /// <param name="frameSize">The size of each frame of the textureImage</param>
        /// <param name="sheetSize">The length of the animation</param>
        /// <param name="position">The position of the effect</param>
        /// <param name="movementVector">What direction the effect should move</param>
        /// <param name="animationTime">How long it should take to go through a full animation.</param>
        /// <param name="height">How much higher off the ground should the effect be</param>
        public Effect(Texture2D textureImage, Point frameSize, int sheetSize,
                        Vector2 position, Vector2 movementVector, int animationTime,
                        int height, bool finishesAfterOneAnimation)
            : base(textureImage, frameSize, sheetSize)
        {
            // An animationTime of 0 means no time limit, so the timer is set so high it never runs
            // out.
            this.timer = this.animationTime = animationTime;
            if (timer == 0) timer = int.MaxValue;
            this.position = position;
            this.movementVector = movementVector;

            // This constructor leaves fixedDepth false, so Update recomputes the depth from the Y
            // position every frame.
            this.depth = 0.0f;

            this.finishes = finishesAfterOneAnimation;

            isDone = false;
            fixedDepth = false;
            this.height = height;
        }
        
        /// <summary>
        /// Creates an effect with no height.
        /// </summary>
        public Effect(Texture2D textureImage, Point frameSize, int sheetSize,
                        Vector2 position, Vector2 movementVector, int animationTime, bool finishesAfterOneAnimation)
            : this(textureImage, frameSize, sheetSize, position, movementVector, animationTime, 0, finishesAfterOneAnimation)
        { }
        
        /// <summary>
        /// Creates an effect like before but gives it a depth
        /// </summary>
        public Effect(Texture2D textureImage, Point frameSize, int sheetSize,
                        Vector2 position, Vector2 movementVector, int animationTime, bool finishesAfterOneAnimation,
                        float depth)
            : base(textureImage, frameSize, sheetSize)
        {
            this.timer = this.animationTime = animationTime;
            if (timer == 0) timer = int.MaxValue;
            this.position = position;
            this.movementVector = movementVector;

            this.depth = depth;

            this.finishes = finishesAfterOneAnimation;

            isDone = false;
            // fixedDepth keeps the given depth fixed and draws from the top-left corner instead of the
            // centre.
            fixedDepth = true;
            height = 0;
        }

        #endregion
        #region Update and Draw
        /// <summary>
        /// Updates the position and when it is drawn 
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            timer -= gameTime.ElapsedGameTime.Milliseconds;
            position += movementVector;

            // At position.Y 360 with no height, the depth is (1 - 0.5) / 5 + .25 = .35. It always
            // uses 720 as the screen height.
            if (!fixedDepth)
                depth = ((1 - ((position.Y + currentHeight) / 720)) / 5) + .25f;
            base.Update(gameTime);

            // The effect ends after one full animation if it finishes, or when its timer runs out,
            // whichever comes first.
            if ((finishes && Cycles >= 1) || (timer <= 0))
                isDone = true;


            if (height != 0)
            {
                // With height 10 this adds -5 per update at the start, 0 halfway through and +5 at
                // the end. The effect rises and then falls back to the ground.
                currentHeight += -height * (float)timer / (float)animationTime + height / 2;
            }
        }
        
        /// <summary>
        /// Each frame of the effect should be drawn already centered
        /// </summary>
        public virtual void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Effects with a given depth are drawn from their top-left corner. The others are
            // centred on position.
            if (fixedDepth)
                spriteBatch.Draw(textureImage, new Vector2(position.X, position.Y + currentHeight), new Rectangle(currentFrame * frameSize.X, drawDirection, frameSize.X, frameSize.Y), Color.White, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, depth);
            else
                spriteBatch.Draw(textureImage, new Vector2(position.X, position.Y + currentHeight), new Rectangle(currentFrame * frameSize.X, drawDirection, frameSize.X, frameSize.Y), Color.White, 0.0f, new Vector2(FrameSize.X / 2, FrameSize.Y / 2), 1.0f, SpriteEffects.None, depth);
        }

        /// <summary>
        /// Restores the timer and the height offset. ToBeDeleted is left as it is.
        /// </summary>
        public void Reset()
        {
            currentHeight = 0;
            timer = animationTime;
            if (timer == 0) timer = int.MaxValue;
        }
        #endregion

    }
}
