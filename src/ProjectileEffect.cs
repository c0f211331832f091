/*
 * An Effect that carries the hit data for a projectile: the stat changes it applies, its target
 * kind, the owning player and its texture kind. Both constructors build a non-finishing Effect
 * whose depth follows its Y position, so its own update marks it done only when its timer runs
 * out, not after one animation cycle. An animationTime of 0 makes that timer effectively
 * unlimited.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GrandClassMelee
{
    /// <summary>
    /// Animates a sprite which is a horizontal strip of frames.
    /// </summary>
    public class ProjectileEffect : Effect
    {
        #region Fields

        public StatChange[] statChanges;

        public Target target;

        public int deflectTimer;
        public bool isDestroyed;

        public PlayerIndex PlayerIndex;

        public ProjectileTexture Projectile;

        #endregion



        #region Constructors

        /// <summary>
        /// Creates a projectile effect with a height
        /// </summary>
        public ProjectileEffect(StatChange[] statChanges, Target target, PlayerIndex index,
            Texture2D textureImage, Point frameSize, int sheetSize,
            Vector2 position, Vector2 movementVector, int animationTime, bool isDestroyed, ProjectileTexture projectile, int height)
            : base(textureImage, frameSize, sheetSize, position, movementVector, animationTime, height, false)
        {
            PlayerIndex = index;
            this.statChanges = statChanges;
            this.target = target;
            this.isDestroyed = isDestroyed;
            deflectTimer = 0;
            Projectile = projectile;
        }

        /// <summary>
        /// Creates a projectile effect with no height
        /// </summary>
        public ProjectileEffect(StatChange[] statChanges, Target target, PlayerIndex index,
            Texture2D textureImage, Point frameSize, int sheetSize,
            Vector2 position, Vector2 movementVector, int animationTime, bool isDestroyed, ProjectileTexture projectile)
            : this(statChanges, target, index, textureImage, frameSize, sheetSize, position, movementVector, animationTime, isDestroyed, projectile, 0)
        {
        }
        #endregion
        #region Update and Draw
        /// <summary>
        /// Updates the position and when it is drawn 
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // deflectTimer starts at 0 and counts down only while positive, so it can end below
            // zero by up to one frame's milliseconds; the Effect update then moves the projectile
            // and runs its lifetime timer.
            if (deflectTimer > 0)
                deflectTimer -= gameTime.ElapsedGameTime.Milliseconds;
            base.Update(gameTime);
        }

        
        #endregion

    }
}
