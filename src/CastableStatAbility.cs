using Microsoft.Xna.Framework;

namespace GrandClassMelee
{
    /// <summary>
    /// A castable ability that applies every stat or status change to its target group when the
    /// cast ends, as a PassiveStatAbility does at once.
    /// </summary>
    public class CastableStatAbility : CastableAbility
    {
        private PassiveStatAbility changes;

        public Target Target
        {
            get { return changes.Target; }
        }

        public StatChange[] StatChanges
        {
            get { return changes.StatChanges; }
        }

        public CastableStatAbility(string name, string description, int icon, Trigger trigger, GameSound gameSound, double casttime, double cooldown, Target target, params StatChange[] statChanges)
            : base(name, description, icon, trigger, gameSound, casttime, cooldown)
        {
            changes = new PassiveStatAbility(name, description, icon, trigger, gameSound, target, statChanges);
        }

        /// <summary>
        /// Applies the changes to the target group and plays the sound.
        /// </summary>
        public override void Activate(PlayerIndex index, CharacterManager characterManager, bool isPrimaryAbility)
        {
            changes.Activate(index, characterManager, isPrimaryAbility);
        }
    }
}
