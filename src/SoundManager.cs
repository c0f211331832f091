/*
 * Loads a fixed set of sound effects at construction and plays them by GameSound value. Each
 * request creates a fresh instance, so the same effect can overlap itself. Two PlaySound overloads
 * pick the clip through identical switches: one applies the shared Volume field alone, and the
 * other scales it by a per-call factor. Rain and Wind are the looping ambient sounds. Each is
 * tracked by a flag and a stored instance, so a second request is ignored while one plays.
 * RemoveSound stops and releases the loop and clears the flag so it can be started again.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace GrandClassMelee
{
    /// <summary>
    /// As a GameComponent it can receive the game's Initialize and Update calls; it has no drawing
    /// step.
    /// </summary>
    public class SoundManager : GameComponent
    {
        /// <summary>
        /// One loaded clip per asset, each named after the file under Sounds/ that the constructor
        /// loads into it. The PlaySound switches create instances from these, and Rain and Wind are
        /// the only clips the code plays looped.
        /// </summary>
        SoundEffect Back, Beast, BeastDie, BeastStruck, BigBlow, Block, Bog, Buff1, Buff2, Buff3, Casting, Death, Dodge, Fire1, Fire2,
            Grass, Heal1, Heal2, Land, Jump, Magic1, Magic2, Magic3, Magic4, Magic5, Move, Parry, Pierce, Rain, Rush, Select,
            Shoot, Fizzle, Deflect, Potion, Shout, SkelDie, SkelStruck, Spear, Staff, Summon, Strike, Sword, Water, Wind;

        /// <summary>
        /// Master volume copied onto each instance as it is created. Changing it later affects only
        /// sounds started afterwards, because nothing updates instances that are already playing.
        /// </summary>
        public float Volume = 1.0f;
        /// <summary>
        /// Each flag is true from the moment its looping instance starts until RemoveSound stops
        /// it. PlaySound checks them to keep at most one rain loop and one wind loop playing.
        /// </summary>
        bool RainPlaying, WindPlaying;
        /// <summary>
        /// These hold the looping instances so RemoveSound can stop and dispose the ones PlaySound
        /// started. They are only meaningful while the matching flag is true.
        /// </summary>
        SoundEffectInstance RainInstance, WindInstance;

        /// <summary>
        /// Every clip is loaded here rather than in Initialize, so the game's content manager must
        /// be usable when the component is constructed. A missing asset makes Content.Load throw,
        /// and the component is never built.
        /// </summary>
        public SoundManager(Game game)
            : base(game)
        {
            // Cached once so that every load below reads the same content manager.
            var Content = Game.Content;
            Back = Content.Load<SoundEffect>("Sounds/Back");
            Beast = Content.Load<SoundEffect>("Sounds/Beast");
            BeastDie = Content.Load<SoundEffect>("Sounds/BeastDie");
            BeastStruck = Content.Load<SoundEffect>("Sounds/BeastStruck");
            BigBlow = Content.Load<SoundEffect>("Sounds/BigBlow");
            Block = Content.Load<SoundEffect>("Sounds/Block");
            Bog = Content.Load<SoundEffect>("Sounds/Bog");
            Buff1 = Content.Load<SoundEffect>("Sounds/Buff1");
            Buff2 = Content.Load<SoundEffect>("Sounds/Buff2");
            Buff3 = Content.Load<SoundEffect>("Sounds/Buff3");
            Casting = Content.Load<SoundEffect>("Sounds/Casting");
            Death = Content.Load<SoundEffect>("Sounds/Death");
            Dodge = Content.Load<SoundEffect>("Sounds/Dodge");
            Fire1 = Content.Load<SoundEffect>("Sounds/Fire1");
            // Load order does not matter here: each asset goes into its own field by name, so
            // Fizzle, Deflect and Potion sitting among the F sounds changes nothing.
            Fizzle = Content.Load<SoundEffect>("Sounds/Fizzle");
            Deflect = Content.Load<SoundEffect>("Sounds/Deflect");
            Potion = Content.Load<SoundEffect>("Sounds/Potion");
            Fire2 = Content.Load<SoundEffect>("Sounds/Fire2");
            Grass = Content.Load<SoundEffect>("Sounds/Grass");
            Heal1 = Content.Load<SoundEffect>("Sounds/Heal1");
            Heal2 = Content.Load<SoundEffect>("Sounds/Heal2");
            Jump = Content.Load<SoundEffect>("Sounds/Jump");
            Magic1 = Content.Load<SoundEffect>("Sounds/Magic1");
            Magic2 = Content.Load<SoundEffect>("Sounds/Magic2");
            Magic3 = Content.Load<SoundEffect>("Sounds/Magic3");
            Magic4 = Content.Load<SoundEffect>("Sounds/Magic4");
            Magic5 = Content.Load<SoundEffect>("Sounds/Magic5");
            Move = Content.Load<SoundEffect>("Sounds/Move");
            Land = Content.Load<SoundEffect>("Sounds/Land");
            Parry = Content.Load<SoundEffect>("Sounds/Parry");
            Pierce = Content.Load<SoundEffect>("Sounds/Pierce");
            Rain = Content.Load<SoundEffect>("Sounds/Rain");
            Rush = Content.Load<SoundEffect>("Sounds/Rush");
            Select = Content.Load<SoundEffect>("Sounds/Select");
            Shoot = Content.Load<SoundEffect>("Sounds/Shoot");
            Shout = Content.Load<SoundEffect>("Sounds/Shout");
            SkelDie = Content.Load<SoundEffect>("Sounds/SkelDie");
            SkelStruck = Content.Load<SoundEffect>("Sounds/SkelStruck");
            Spear = Content.Load<SoundEffect>("Sounds/Spear");
            Staff = Content.Load<SoundEffect>("Sounds/Staff");
            Strike = Content.Load<SoundEffect>("Sounds/Strike");
            Summon = Content.Load<SoundEffect>("Sounds/Summon");
            Sword = Content.Load<SoundEffect>("Sounds/Sword");
            Water = Content.Load<SoundEffect>("Sounds/Water");
            // Once the constructor returns, every clip field used by the PlaySound switches has
            // been set.
            Wind = Content.Load<SoundEffect>("Sounds/Wind");
        }

        /// <summary>
        /// Only resets the ambient flags. The clips were already loaded by the constructor, so this
        /// does not touch content.
        /// </summary>
        public override void Initialize()
        {
            // Both flags start false, so the first Rain or Wind request creates and plays its
            // looping instance.
            RainPlaying = WindPlaying = false;
            base.Initialize();
        }

        /// <summary>
        /// Adds no per-frame work of its own; a looping sound keeps playing until RemoveSound stops
        /// it.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        /// <summary>
        /// Plays a clip at the shared Volume. One-shot sounds get a new non-looping instance on
        /// every call, so rapid calls overlap rather than restart. Rain and Wind start looping only
        /// when not already playing and are otherwise ignored.
        /// </summary>
        public void PlaySound(GameSound gameSound)
        {
            // None means no sound, so the method returns before any instance is created.
            if (gameSound == GameSound.None) return;
            // This Sword instance is the fallback. A value other than None that matches no case
            // below leaves it in place, and it plays with its default settings because Volume is
            // never applied to it. Every matched case replaces it with the requested clip's
            // instance.
            SoundEffectInstance instance = Sword.CreateInstance();
            // Cases match by enum value, so their order is free. Land sitting after Block, or
            // Fizzle among the F sounds, has no effect on which clip plays.
            switch (gameSound)
            {
                case GameSound.Back:
                    instance = Back.CreateInstance();
                    // Each one-shot case sets IsLooped false explicitly, so the clip plays once
                    // and then stops.
                    instance.IsLooped = false;
                    // The shared Volume is copied at creation. For example, with Volume at 0.5
                    // this Back sound plays at 0.5 for its whole length, even if Volume changes
                    // mid-play.
                    instance.Volume = Volume;
                    break;
                case GameSound.Beast:
                    instance = Beast.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume;
                    break;
                case GameSound.BeastDie:
                    instance = BeastDie.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume;
                    break;
                case GameSound.BeastStruck:
                    instance = BeastStruck.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume;
                    break;
                case GameSound.BigBlow:
                    instance = BigBlow.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume;
                    break;
                case GameSound.Block:
                    instance = Block.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume;
                    break;
                case GameSound.Land:
                    instance = Land.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume;
                    break;
                case GameSound.Bog:
                    instance = Bog.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume;
                    break;
                case GameSound.Buff1:
                    instance = Buff1.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume;
                    break;
                case GameSound.Buff2:
                    instance = Buff2.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume;
                    break;
                case GameSound.Buff3:
                    instance = Buff3.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume;
                    break;
                case GameSound.Fizzle:
                    instance = Fizzle.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume;
                    break;
                case GameSound.Deflect:
                    instance = Deflect.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume;
                    break;
                case GameSound.Potion:
                    instance = Potion.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume;
                    break;
                case GameSound.Casting:
                    instance = Casting.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume;
                    break;
                case GameSound.Death:
                    instance = Death.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume;
                    break;
                case GameSound.Dodge:
                    instance = Dodge.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume;
                    break;
                case GameSound.Fire1:
                    instance = Fire1.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume;
                    break;
                case GameSound.Fire2:
                    instance = Fire2.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume;
                    break;
                case GameSound.Grass:
                    instance = Grass.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume;
                    break;
                case GameSound.Heal1:
                    instance = Heal1.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume;
                    break;
                case GameSound.Heal2:
                    instance = Heal2.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume;
                    break;
                case GameSound.Jump:
                    instance = Jump.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume;
                    break;
                case GameSound.Magic1:
                    instance = Magic1.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume;
                    break;
                case GameSound.Magic2:
                    instance = Magic2.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume;
                    break;
                case GameSound.Magic3:
                    instance = Magic3.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume;
                    break;
                case GameSound.Magic4:
                    instance = Magic4.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume;
                    break;
                case GameSound.Magic5:
                    instance = Magic5.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume;
                    break;
                case GameSound.Move:
                    instance = Move.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume;
                    break;
                case GameSound.Parry:
                    instance = Parry.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume;
                    break;
                case GameSound.Pierce:
                    instance = Pierce.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume;
                    break;
                case GameSound.Rush:
                    instance = Rush.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume;
                    break;
                case GameSound.Select:
                    instance = Select.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume;
                    break;
                case GameSound.Shoot:
                    instance = Shoot.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume;
                    break;
                case GameSound.Shout:
                    instance = Shout.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume;
                    break;
                case GameSound.SkelDie:
                    instance = SkelDie.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume;
                    break;
                case GameSound.SkelStruck:
                    instance = SkelStruck.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume;
                    break;
                case GameSound.Spear:
                    instance = Spear.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume;
                    break;
                case GameSound.Staff:
                    instance = Staff.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume;
                    break;
                case GameSound.Summon:
                    instance = Summon.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume;
                    break;
                case GameSound.Strike:
                    instance = Strike.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume;
                    break;
                case GameSound.Sword:
                    instance = Sword.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume;
                    break;
                case GameSound.Water:
                    instance = Water.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume;
                    break;
                // Rain is the first ambient case: it plays only when no rain loop is already
                // running.
                case GameSound.Rain:
                    // When the flag is false, a new looping instance is made and remembered. For
                    // example, two Rain calls in a row start one loop, and the second call returns
                    // at the else branch without playing anything.
                    if (!RainPlaying)
                    {
                        instance = Rain.CreateInstance();
                        // Looping keeps the rain going until RemoveSound stops it; nothing else in
                        // this code ends it.
                        instance.IsLooped = true;
                        instance.Volume = Volume;
                        // Stored so RemoveSound can later stop this exact instance; without it the
                        // loop could not be reached again.
                        RainInstance = instance;
                        // Set before the Play call below, so every further Rain request is refused
                        // from here on.
                        RainPlaying = true;
                    }
                    else return;
                    // The break leads to the shared Play call after the switch, which starts the
                    // loop.
                    break;
                // Wind follows the same one-loop rule as Rain but uses its own flag and stored
                // instance, so rain and wind can play at the same time.
                case GameSound.Wind:
                    if (!WindPlaying)
                    {
                        instance = Wind.CreateInstance();
                        instance.IsLooped = true;
                        instance.Volume = Volume;
                        WindInstance = instance;
                        WindPlaying = true;
                    }
                    else return;
                    break;
            }
            // The single Play call for all cases. Ambient requests refused above return before
            // reaching it, so no extra instance starts.
            instance.Play();
        }

        /// <summary>
        /// Same selection and looping rules as the other overload, but the instance volume is the
        /// shared Volume multiplied by this per-call factor, so a per-sound level still follows the
        /// master setting. For example, Volume 0.8 and volume 0.5 give 0.4, and volume 0 plays
        /// silently.
        /// </summary>
        public void PlaySound(GameSound gameSound, float volume) //Let the volume be a float between 0 and 1.0f most likely
        {
            // None returns early here as well, before any instance exists.
            if (gameSound == GameSound.None) return;
            // Fallback as in the first overload: an unmatched value plays this Sword instance, and
            // neither the per-call factor nor Volume is applied to it.
            SoundEffectInstance instance = Sword.CreateInstance();
            // This switch mirrors the first overload case for case. A clip added to one switch
            // needs the same case here, or this overload falls back to Sword for it.
            switch (gameSound)
            {
                case GameSound.Back:
                    instance = Back.CreateInstance();
                    instance.IsLooped = false;
                    // The factor multiplies Volume rather than replacing it, so with Volume at 1.0
                    // the passed value becomes the exact instance volume.
                    instance.Volume = Volume * volume;
                    break;
                case GameSound.Beast:
                    instance = Beast.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume * volume;
                    break;
                case GameSound.BeastDie:
                    instance = BeastDie.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume * volume;
                    break;
                case GameSound.BeastStruck:
                    instance = BeastStruck.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume * volume;
                    break;
                case GameSound.BigBlow:
                    instance = BigBlow.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume * volume;
                    break;
                case GameSound.Block:
                    instance = Block.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume * volume;
                    break;
                case GameSound.Land:
                    instance = Land.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume * volume;
                    break;
                case GameSound.Bog:
                    instance = Bog.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume * volume;
                    break;
                case GameSound.Buff1:
                    instance = Buff1.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume * volume;
                    break;
                case GameSound.Buff2:
                    instance = Buff2.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume * volume;
                    break;
                case GameSound.Buff3:
                    instance = Buff3.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume * volume;
                    break;
                case GameSound.Fizzle:
                    instance = Fizzle.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume * volume;
                    break;
                case GameSound.Deflect:
                    instance = Deflect.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume * volume;
                    break;
                case GameSound.Potion:
                    instance = Potion.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume * volume;
                    break;
                case GameSound.Casting:
                    instance = Casting.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume * volume;
                    break;
                case GameSound.Death:
                    instance = Death.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume * volume;
                    break;
                case GameSound.Dodge:
                    instance = Dodge.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume * volume;
                    break;
                case GameSound.Fire1:
                    instance = Fire1.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume * volume;
                    break;
                case GameSound.Fire2:
                    instance = Fire2.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume * volume;
                    break;
                case GameSound.Grass:
                    instance = Grass.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume * volume;
                    break;
                case GameSound.Heal1:
                    instance = Heal1.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume * volume;
                    break;
                case GameSound.Heal2:
                    instance = Heal2.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume * volume;
                    break;
                case GameSound.Jump:
                    instance = Jump.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume * volume;
                    break;
                case GameSound.Magic1:
                    instance = Magic1.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume * volume;
                    break;
                case GameSound.Magic2:
                    instance = Magic2.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume * volume;
                    break;
                case GameSound.Magic3:
                    instance = Magic3.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume * volume;
                    break;
                case GameSound.Magic4:
                    instance = Magic4.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume * volume;
                    break;
                case GameSound.Magic5:
                    instance = Magic5.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume * volume;
                    break;
                case GameSound.Move:
                    instance = Move.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume * volume;
                    break;
                case GameSound.Parry:
                    instance = Parry.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume * volume;
                    break;
                case GameSound.Pierce:
                    instance = Pierce.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume * volume;
                    break;
                case GameSound.Rush:
                    instance = Rush.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume * volume;
                    break;
                case GameSound.Select:
                    instance = Select.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume * volume;
                    break;
                case GameSound.Shoot:
                    instance = Shoot.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume * volume;
                    break;
                case GameSound.Shout:
                    instance = Shout.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume * volume;
                    break;
                case GameSound.SkelDie:
                    instance = SkelDie.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume * volume;
                    break;
                case GameSound.SkelStruck:
                    instance = SkelStruck.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume * volume;
                    break;
                case GameSound.Spear:
                    instance = Spear.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume * volume;
                    break;
                case GameSound.Staff:
                    instance = Staff.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume * volume;
                    break;
                case GameSound.Summon:
                    instance = Summon.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume * volume;
                    break;
                case GameSound.Strike:
                    instance = Strike.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume * volume;
                    break;
                case GameSound.Sword:
                    instance = Sword.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume * volume;
                    break;
                case GameSound.Water:
                    instance = Water.CreateInstance();
                    instance.IsLooped = false;
                    instance.Volume = Volume * volume;
                    break;
                // Rain keeps the same single-loop guard. The volume passed with the first
                // successful request fixes the loop's level until it is removed, because later
                // Rain calls return before touching it.
                case GameSound.Rain:
                    if (!RainPlaying)
                    {
                        instance = Rain.CreateInstance();
                        instance.IsLooped = true;
                        instance.Volume = Volume * volume;
                        // Shares the stored instance and flag with the first overload, so a loop
                        // started by either overload blocks the other and is stopped by
                        // RemoveSound.
                        RainInstance = instance;
                        RainPlaying = true;
                    }
                    else return;
                    break;
                // Wind likewise ignores new volumes while its loop is running.
                case GameSound.Wind:
                    if (!WindPlaying)
                    {
                        instance = Wind.CreateInstance();
                        instance.IsLooped = true;
                        instance.Volume = Volume * volume;
                        WindInstance = instance;
                        WindPlaying = true;
                    }
                    else return;
                    break;
            }
            // Plays the selected instance once per call; refused ambient requests never get here.
            instance.Play();
        }

        /// <summary>
        /// Ends an ambient loop started by either PlaySound overload. Only Rain and Wind have cases
        /// here. Any other value, including one-shot sounds, does nothing, because one-shot
        /// instances are never stored.
        /// </summary>
        public void RemoveSound(GameSound gameSound)
        {
            switch (gameSound)
            {
                case GameSound.Rain:
                    // Guarded by the flag, so removing rain when none is playing does nothing and
                    // the stored instance is never stopped twice.
                    if (RainPlaying)
                    {
                        // The stopped instance is released; the next rain request replaces it in
                        // the field.
                        RainInstance.Stop();
                        RainInstance.Dispose();
                        // Clearing the flag lets the next Rain request create a fresh loop. For
                        // example, the sequence Rain, RemoveSound(Rain), Rain leaves exactly one
                        // new loop playing.
                        RainPlaying = false;
                    }
                    break;
                // Wind is removed the same way, independently of rain.
                case GameSound.Wind:
                    if (WindPlaying)
                    {
                        // The field keeps referring to the disposed instance until the next
                        // successful Wind request overwrites it.
                        WindInstance.Stop();
                        WindInstance.Dispose();
                        // With the flag false, a later Wind call starts a new loop instead of
                        // being ignored.
                        WindPlaying = false;
                    }
                    break;
            }
        }


    }

}
