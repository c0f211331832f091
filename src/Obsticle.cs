/*
 * A scenery piece drawn from a region of a caller-supplied texture, with an optional collision box
 * stored relative to its position. When that box is not empty, it drives the hit tests through
 * Rectangle and HitPosition and also sets the draw depth. A piece with an empty box never collides
 * and always draws at depth 0.6.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace GrandClassMelee
{
    public class Obsticle
    {
        public bool CanCollide
        {
            get
            {
                // Passing Rectangle.Empty as hitRectangle makes a piece that never collides.
                return hitRectangle != Rectangle.Empty;
            }
        }

        public Vector2 HitPosition
        {
            get
            {
                return new Vector2(Rectangle.X + Rectangle.Width / 2, Rectangle.Y + Rectangle.Height / 2);
            }
        }

        Rectangle hitRectangle;
        Rectangle clientBounds;

        SpriteEffects spriteEffects;
        Rectangle drawRectangle;

        float depthOffset;
        
        public Vector2 Position { get; set; }

        public Rectangle Rectangle
        {
            get
            {
               // Position is truncated to whole pixels, then the hit box offsets are added;
               // Position (100.7, 50) with hit box (10, 20, 30, 40) gives (110, 70, 30, 40).
               return new Rectangle((int)Position.X + hitRectangle.X, (int)Position.Y + hitRectangle.Y, hitRectangle.Width, hitRectangle.Height);
            }
        }

        public float Depth
        {
            get
            {
                // With clientBounds height 720, HitPosition.Y 400 and hit height 40, this gives (1
                // - 360/720) / 5 + .202 = .302, plus depthOffset.
                if (CanCollide)
                    return ((1f - ((HitPosition.Y - Rectangle.Height) / clientBounds.Height)) / 5f) + .202f + depthOffset;
                else
                    return .6f;
            }
        }

        public Obsticle(Rectangle clientBounds, Rectangle drawRectangle, Vector2 position, Rectangle hitRectangle, SpriteEffects spriteEffects, int depthRank)
        {
            this.clientBounds = clientBounds;
            Position = position;
            this.hitRectangle = hitRectangle;
            this.spriteEffects = spriteEffects;
            this.drawRectangle = drawRectangle;
            // This small per-obstacle offset breaks depth ties. A depthRank of 5 adds 0.0005.
            this.depthOffset = depthRank / 10000f;
        }

        public void Draw(GameTime gameTime, Texture2D texture, SpriteBatch spriteBatch)
        {
            // Drawn from its top-left corner with no rotation, using spriteEffects for any flip.
            spriteBatch.Draw(texture, Position, drawRectangle, Color.White, 0.0f, Vector2.Zero, 1.0f, spriteEffects, Depth);
        }

    }
}
