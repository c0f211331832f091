using Microsoft.Xna.Framework;

namespace GrandClassMelee
{
    /// <summary>
    /// An ability with a cast time and a cooldown. Casting goes through the character, which
    /// activates the ability when the cast ends.
    /// </summary>
    public class CastableAbility : Ability
    {
        #region Fields and Properties

        double casttime;
        /// <summary>
        /// The cast time in seconds; zero or less is instant.
        /// </summary>
        public double Casttime
        {
            get { return casttime; }
        }

        double cooldown;
        /// <summary>
        /// The cooldown in seconds, started when the ability fires.
        /// </summary>
        public double Cooldown
        {
            get { return cooldown; }
        }
        #endregion

        public CastableAbility(string name, string description, int icon, Trigger trigger, GameSound gameSound, double casttime, double cooldown)
            : base(name, description, icon, trigger, gameSound)
        {
            this.casttime = casttime;
            this.cooldown = cooldown;
        }

        /// <summary>
        /// Starts the cast on the character at that index.
        /// </summary>
        public override void BeginCasting(PlayerIndex index, CharacterManager characterManager, bool isPrimaryAbility)
        {
            characterManager.Character(index).BeginCasting(Casttime, Cooldown, isPrimaryAbility);
        }
    }
}
