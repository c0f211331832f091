/*
 * Casting this ability spawns a beam effect in front of the caster. Activate starts from the
 * character's middle position. It shifts that point three sprite heights or widths in the facing
 * direction. For KaiBeam it also makes the frame taller and moves the point 17 pixels sideways. It
 * then builds a BeamEffect from the ability's stat changes, target and texture, adds it to the
 * character manager's effect list and plays the ability's sound.
 */
namespace GrandClassMelee
{
    using Microsoft.Xna.Framework;


    internal class BeamAbility : CastableStatAbility
    {
        private ProjectileTexture beam;

        public ProjectileTexture Beam
        {
            get { return this.beam; }
        }

        public BeamAbility(string name,  string description, int icon, Trigger trigger, GameSound gameSound, double casttime, double cooldown, Target target, ProjectileTexture beam, params StatChange[] statChanges) :
           base(name, description, icon, trigger, gameSound, casttime, cooldown, target, statChanges)
        {
            this.beam = beam;
            
        }

        public override void Activate(PlayerIndex index, CharacterManager characterManager, bool isPrimaryAbility)
        {
            Character playerCharacter = characterManager.Character(index);
            Vector2 spawnpoint = playerCharacter.MiddlePosition;
            // Default frame is 66 by 66, and KaiBeam changes only the height, giving 66 by 100.
            Point frameSize = new Point(66, 66);

            if (beam == ProjectileTexture.KaiBeam)
            {
                frameSize.Y = 100;
                // The sideways shift flips sign with facing, so it lands on the same side of the
                // beam relative to the direction faced. Facing down moves it left and facing up
                // moves it right, for example.
                switch (playerCharacter.Direction)
                {
                    case Direction.down:
                        spawnpoint.X -= 17;
                        break;
                    case Direction.up:
                        spawnpoint.X += 17;
                        break;
                    case Direction.right:
                        spawnpoint.Y += 17;
                        break;
                    case Direction.left:
                        spawnpoint.Y -= 17;
                        break;
                }

            }
            int frameCount = 12;

            
            // Pushes the spawn point ahead of the caster by three times the sprite size along the
            // facing axis. With a sprite 32 pixels tall facing down, Y grows by 96. Any other
            // Direction value leaves the point unmoved.
            switch (playerCharacter.Direction)
            {
                case Direction.down:
                    spawnpoint.Y += playerCharacter.PlayerSprite.Rectangle.Height * 3;
                    break;
                case Direction.up:
                    spawnpoint.Y -= playerCharacter.PlayerSprite.Rectangle.Height * 3;
                    break;
                case Direction.right:
                    spawnpoint.X += playerCharacter.PlayerSprite.Rectangle.Width * 3;
                    break;
                case Direction.left:
                    spawnpoint.X -= playerCharacter.PlayerSprite.Rectangle.Width * 3;
                    break;

            }


            // Set to 500 on every activation, before the effect is created.
            this.FinishCastTime = 500;
            BeamEffect beamEffect = new BeamEffect(this.StatChanges, this.Target, index, characterManager.ImageManager.GetProjectileTexture(this.Beam), frameSize, frameCount, spawnpoint, 30, 0, true, beam);
            // Direction is assigned after construction, so the effect takes the caster's facing at
            // the moment of casting.
            beamEffect.Direction = playerCharacter.Direction;
            // The effect only takes part in the game once it is in EffectList, and the sound is
            // played after it is added.
            characterManager.EffectList.Add(beamEffect);
            characterManager.SoundManager.PlaySound(this.GameSound);
        }

    }
}
