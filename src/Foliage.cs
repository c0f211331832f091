/*
 * Drifting leaves or clouds that spawn on a screen edge picked from their wind direction and cross
 * a 1280 by 720 area while they spin and wobble about a jittered pivot. The constructor rolls one
 * random variation, and that value sets the frame speed, the pivot offset, the travel speed and
 * the spin. ChangeDirection re-rolls only the travel speed. Update moves and spins the sprite
 * before the base animation step, and Draw renders the current frame at a fixed layer depth of
 * 0.2. Callers can poll isOffscreen to find sprites that have left the area.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace GrandClassMelee
{
    class Foliage : Sprite
    {
        public Direction direction;
        Random random;
        public float rotationSpeed;
        public Vector2 moveVector;
        Vector2 position, origin;
        bool isCloud;


        public bool isOffscreen
        {
            get
            {

                // The margin is 300 pixels past the left and top edges but 200 past the right and
                // bottom, so every spawn point the constructor picks starts inside the bounds.
                return (position.X < -300 || position.X > 1280 + 200 || position.Y < -300 || position.Y > 720 + 200);
            }
        }

        public Foliage(Texture2D texture, Point frameSize, int sheetSize, Direction direction, bool isCloud) : base(texture, frameSize, sheetSize, 60)
        {
            this.direction = direction;
            this.isCloud = isCloud;
            random = new Random();
            
            // variation is 0 to 59. For 25: 75 ms per frame, pivot 14 pixels lower (25 / 6 is 4 in
            // integer division), speed (2 + 4) * 0.75 = 4.5, sideways drift 1.125 and spin 6.5 /
            // 120, about 0.054 per update.
            int variation = random.Next(60);
            millisecondsPerFrame = 100 - variation;
            
            origin = new Vector2(frameSize.X / 2, frameSize.Y / 2);
            origin.Y += (variation / 6 + 10);
            float speed = (variation / 10 + 4) * 3f / 4f;
            // Clouds move at an eighth of the leaf speed; their spin is not scaled.
            if (isCloud)
                speed /= 8;
            float speed2 = speed / 4;
            rotationSpeed = ((float)variation / 10 + 4) / 120;

            // True three times in four, so the first spawn edge of each case is used more often
            // than the second.
            bool horizontal = (random.Next(4) >= 1);

            switch(direction)
            {
                case Direction.up:
                    if(horizontal)
                        position = new Vector2(random.Next(1280), 720);
                    else
                        position = new Vector2(1280, random.Next(720));
                    moveVector = new Vector2(-speed2, -speed);
                    break;
                case Direction.down:
                    if (horizontal)
                        position = new Vector2(random.Next(1280), 0);
                    else
                        position = new Vector2(1280, random.Next(720));
                    moveVector = new Vector2(-speed2, speed);
                    break;
                case Direction.left:
                    if (horizontal)
                        position = new Vector2(1280, random.Next(720));
                    else
                        position = new Vector2(random.Next(1280), 0 );
                    moveVector = new Vector2(-speed, speed2);
                    break;
                case Direction.right:
                    if (horizontal)
                        position = new Vector2(0, random.Next(720));
                    else
                        position = new Vector2(random.Next(1280), 0);
                    moveVector = new Vector2(speed, speed2);
                    break;
            }
        }

        /// <summary>
        /// Changes the leaves Direction and vector (but not position).
        /// </summary>
        public void ChangeDirection(Direction newDirection)
        {
            // Passing the current direction does nothing, so the existing speed is kept.
            if (newDirection != direction)
            {
                direction = newDirection;
                int variation = random.Next(60);
                float speed = (variation / 10 + 4) * 3f / 4f;
                if (isCloud)
                    speed /= 8;
                float speed2 = speed / 4;

                switch (direction)
                {
                    case Direction.up:
                        moveVector = new Vector2(-speed2, -speed);
                        break;
                    case Direction.down:
                        moveVector = new Vector2(-speed2, speed);
                        break;
                    case Direction.left:
                        moveVector = new Vector2(-speed, speed2);
                        break;
                    case Direction.right:
                        moveVector = new Vector2(speed, speed2);
                        break;
                }
            }
        }

        public override void Update(GameTime gameTime)
        {
            rotation -= rotationSpeed;
            position += moveVector;
            // Nudges the pivot by -0.1, 0 or +0.1 each update, so the sprite wobbles as it
            // rotates.
            origin.Y += (float)(random.Next(3) - 1) / 10;
            base.Update(gameTime);
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(textureImage, position, new Rectangle(currentFrame * frameSize.X, 0, frameSize.X, frameSize.Y), Color.White, rotation, origin, 1.0f, SpriteEffects.None, 0.2f);
        }
    }
}
