/*
 * Builds and launches an ability's projectile. The constructor stores which ProjectileTexture the
 * ability uses. Activate looks up the casting Character through the CharacterManager and picks the
 * size, frame count, speed, lifetime, spawn point and velocity for that texture. It then adds a
 * ProjectileEffect, and for most textures a muzzle flash Effect, to the manager's EffectList.
 * ThreeArrow is handed to the character's AddArrow instead; Flare is a large slow projectile that
 * also gives the caster a NoDamage status, and Fireblast and LumaPillars creep forward from a spot
 * past the caster. The ability's sound plays for every texture except ThreeArrow.
 */
using Microsoft.Xna.Framework;

namespace GrandClassMelee
{
    /// <summary>
    /// Ability whose effect is a projectile; the stat changes, target and sound it uses are held by
    /// the CastableStatAbility base.
    /// </summary>
    class ProjectileAbility : CastableStatAbility
    {
        /// <summary>
        /// Every branch in Activate is chosen by comparing this value, and it is passed on to each
        /// ProjectileEffect built there.
        /// </summary>
        private ProjectileTexture projectile;

        public ProjectileTexture Projectile
        {
            get { return projectile; }
        }


        /// <summary>
        /// All arguments but projectile go to the base; statChanges is a params array, so callers
        /// may list any number of StatChange values, including none.
        /// </summary>
        public ProjectileAbility(string name, string description, int icon, Trigger trigger, GameSound gameSound, double casttime, double cooldown, Target target, ProjectileTexture projectile, params StatChange[] statChanges)
            : base(name, description, icon, trigger, gameSound, casttime, cooldown, target, statChanges)
        {
            this.projectile = projectile;
            // Arrow abilities get a finish cast time of 100 here, once; WhiteFire, Fireblast and
            // LumaPillars instead set theirs on every call to Activate.
            if (projectile == ProjectileTexture.Arrow)
                FinishCastTime = 100;
        }

        
        public override void Activate(PlayerIndex index, CharacterManager characterManager, bool isPrimaryAbility)
        {
            Character player = characterManager.Character(index);

            // ThreeArrow builds no effect here: it passes the count 3 and this ability's stat
            // changes to the character, and skips the sound played at the end.
            if (projectile == ProjectileTexture.ThreeArrow)
            {
                player.AddArrow(3, StatChanges);
            }
            else
            {
                if( projectile == ProjectileTexture.Flare)
                {
                    // Flare values are fixed: a 241 by 241 frame, 21 animation frames, lifetime
                    // 600, and it is not removed when it hits.
                    Point flarePointSize = new Point(241, 241);
                    int lifetime = 600;
                    bool destroyedOnHit = false;
                    float speed = 1;
                    Microsoft.Xna.Framework.Graphics.Texture2D flareTexture = characterManager.ImageManager.GetProjectileTexture(projectile);
                    // The caster gets a NoDamage status with value 0.6 as the flare is launched.
                    characterManager.Character(index).addStatus(Status.NoDamage, 0.6);
                    Vector2 flareVelocity = Vector2.Zero;
                    // The flare starts at the caster's middle rather than ahead of it.
                    Vector2 flarePos = player.MiddlePosition;

                    // Speed 1 scaled by 1/1000 gives 0.001 on one axis toward the facing; a facing
                    // that matches no case leaves the flare still.
                    switch (player.Direction)
                    {
                        case Direction.down:
                            flareVelocity.Y += (speed / 1000);
                            break;
                        case Direction.up:
                            flareVelocity.Y -= (speed / 1000);
                            break;
                        case Direction.right:
                            flareVelocity.X += (speed / 1000);
                            break;
                        case Direction.left:
                            flareVelocity.X -= (speed / 1000);
                            break;
                    }
                    // Unlike the call further down, this one passes no arc height.
                    Effect flareEffect = new ProjectileEffect(StatChanges, this.Target, index, flareTexture,
                         flarePointSize, 21, flarePos, flareVelocity, lifetime, destroyedOnHit, Projectile);
                    characterManager.EffectList.Add(flareEffect);
                }
                else
                {
                    // Defaults for any texture that doesn't override them: 39 by 39 frames, 4
                    // frames, speed 6, lifetime 0, no arc, removed on hit.
                    Vector2 pos = player.MiddlePosition;
                    Vector2 vel = Vector2.Zero;
                    int arcHeight = 0;
                    int frameCount = 4;
                    int lifetime = 0;
                    Point projectilePointSize = new Point(39, 39);
                    float speed = 6f;
                    bool destroyedOnHit = true;
                
                    // The muzzle flash also starts at the middle; only the general direction
                    // switch further down moves it.
                    Vector2 muzzleFlashPos = pos;
                    if (projectile == ProjectileTexture.WhiteFire)
                    {
                        projectilePointSize = new Point(66, 66);
                        frameCount = 12;
                        speed = 20f;
                        // WhiteFire sets a finish cast time of 400 on each activation, flies at 20
                        // and is not removed on hit.
                        FinishCastTime = 400;
                        destroyedOnHit = false;

                    }
                    else if (projectile == ProjectileTexture.Arrow)
                    {
                        speed = 15f;
                        frameCount = 2;
                        projectilePointSize = new Point(25, 25);
                       
                        // The ability name decides the arrow profile: "Shoot" has arc height 8,
                        // a lifetime of 400 ms and flies at 10; any other arrow has arc height 3,
                        // a lifetime of 800 ms and keeps speed 15.
                        if (Name == "Shoot")
                        {
                            arcHeight = 8;
                            lifetime = 400;
                            speed = 10f;
                        }
                        else
                        {
                            arcHeight = 3;
                            lifetime = 800;
                        }
                        
                       
                    }
                    else if (projectile == ProjectileTexture.Blackfire)
                    {
                        // Blackfire, MagicBolt, Trigleam, Fireball and Scorch change only frame
                        // count and frame size, keeping speed 6 and the other defaults.
                        frameCount = 6;
                        projectilePointSize = new Point(59, 59);
                    }
                    else if (projectile == ProjectileTexture.MagicBolt)
                    {
                        frameCount = 3;
                        projectilePointSize = new Point(35, 35);
                    }
                    else if (projectile == ProjectileTexture.Trigleam)
                    {
                        frameCount = 6;
                        projectilePointSize = new Point(57, 57);
                    }
                    else if (projectile == ProjectileTexture.Fireball)
                    {
                        frameCount = 3;
                        projectilePointSize = new Point(43, 43);
                    }
                    else if (projectile == ProjectileTexture.Scorch)
                    {
                        frameCount = 3;
                        projectilePointSize = new Point(40, 40);
                    }

                    // Fireblast and LumaPillars are not in the chain above, so speed is still 6;
                    // scaling by 1/1000 gives a velocity of 0.006, far slower than the 6 used by
                    // ordinary shots.
                    if (projectile == ProjectileTexture.Fireblast)
                    {
                        FinishCastTime = 500;
                        lifetime = 14000;
                        vel = Vector2.Zero;
                        projectilePointSize = new Point(92, 60);
                        frameCount = 8;
                        switch (player.Direction)
                        {
                            case Direction.down:
                                vel.Y += (speed / 1000);
                                // Spawn past the caster by its sprite height plus half the
                                // projectile's height: with Fireblast's 92 by 60 frame, facing
                                // down adds the height plus 30, and facing sideways adds the width
                                // plus 46.
                                pos.Y += (player.PlayerSprite.Rectangle.Height + projectilePointSize.Y / 2);
                                break;
                            case Direction.up:
                                vel.Y -= (speed / 1000);
                                pos.Y -= (player.PlayerSprite.Rectangle.Height + projectilePointSize.Y / 2);
                                break;
                            case Direction.right:
                                vel.X += (speed / 1000);
                                pos.X += (player.PlayerSprite.Rectangle.Width + projectilePointSize.X / 2);
                                break;
                            case Direction.left:
                                vel.X -= (speed / 1000);
                                pos.X -= (player.PlayerSprite.Rectangle.Width + projectilePointSize.X / 2);
                                break;
                        }
                        destroyedOnHit = false;
                    }
                    else if (projectile == ProjectileTexture.LumaPillars)
                    {
                        FinishCastTime = 500;
                        lifetime = 14000;
                        vel = Vector2.Zero;
                        // LumaPillars mirrors Fireblast with an 80 by 64 frame, so the spawn
                        // offset adds 32 beyond the height or 40 beyond the width.
                        projectilePointSize = new Point(80, 64);
                        // LumaPillars sets no frame count, so it keeps the default of 4.
                        switch (player.Direction)
                        {
                            case Direction.down:
                                vel.Y += (speed / 1000);
                                pos.Y += (player.PlayerSprite.Rectangle.Height + projectilePointSize.Y / 2);
                                break;
                            case Direction.up:
                                vel.Y -= (speed / 1000);
                                pos.Y -= (player.PlayerSprite.Rectangle.Height + projectilePointSize.Y / 2);
                                break;
                            case Direction.right:
                                vel.X += (speed / 1000);
                                pos.X += (player.PlayerSprite.Rectangle.Width + projectilePointSize.X / 2);
                                break;
                            case Direction.left:
                                vel.X -= (speed / 1000);
                                pos.X -= (player.PlayerSprite.Rectangle.Width + projectilePointSize.X / 2);
                                break;
                        }
                        destroyedOnHit = false;
                    }
                    else
                    {
                        // Ordinary shots move at full speed and spawn two sprite heights or widths
                        // from the caster's middle; the muzzle flash shifts 20 the same way, or 30
                        // when facing up.
                        switch (player.Direction)
                        {
                            case Direction.down:
                                vel.Y += (speed);
                                pos.Y += (player.PlayerSprite.Rectangle.Height*2);
                                muzzleFlashPos.Y += 20;
                                break;
                            case Direction.up:
                                vel.Y -= (speed);
                                pos.Y -= (player.PlayerSprite.Rectangle.Height*2);
                                muzzleFlashPos.Y -= 30;
                                break;
                            case Direction.right:
                                vel.X += (speed);
                                pos.X += (player.PlayerSprite.Rectangle.Width*2);
                                muzzleFlashPos.X += 20;
                                break;
                            case Direction.left:
                                vel.X -= (speed);
                                pos.X -= (player.PlayerSprite.Rectangle.Width*2);
                                muzzleFlashPos.X -= 20;
                                break;
                        }
                    }
                    Effect muzzleFlash;
                    // Arrows use the bow flash and every other texture the generic one; both are
                    // 25 by 25, with 3 frames and no velocity.
                    if(projectile == ProjectileTexture.Arrow)
                        muzzleFlash = new Effect(characterManager.ImageManager.GetEffectTexture(EffectTexture.BowMuzzleFlash), new Point(25, 25), 3, muzzleFlashPos, Vector2.Zero, 0, true);
                    else
                        muzzleFlash = new Effect(characterManager.ImageManager.GetEffectTexture(EffectTexture.MuzzleFlash), new Point(25, 25), 3, muzzleFlashPos, Vector2.Zero, 0, true);
                    // For Fireblast and LumaPillars the flash stays at the caster's middle, since
                    // their branches never move muzzleFlashPos.
                    muzzleFlash.Direction = player.Direction;
                    characterManager.EffectList.Add(muzzleFlash);

                    Effect effect = new ProjectileEffect(StatChanges, this.Target, index, characterManager.ImageManager.GetProjectileTexture(projectile),
                        projectilePointSize, frameCount, pos, vel, lifetime, destroyedOnHit, Projectile, arcHeight);
                    // Fireblast and LumaPillars keep the Effect's own direction instead of taking
                    // the caster's facing.
                    if(projectile != ProjectileTexture.Fireblast && projectile != ProjectileTexture.LumaPillars)
                        effect.Direction = player.Direction;
                    characterManager.EffectList.Add(effect);
                }
                // Reached for Flare and every non-ThreeArrow projectile, after the effects have
                // been queued.
                characterManager.SoundManager.PlaySound(this.GameSound);
            }
        }
    }
}
