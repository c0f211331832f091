/*
 * Applies a fixed list of stat or status changes to the caster, its enemies or its friendly
 * characters as soon as the ability is used. BeginCasting goes straight to Activate, which for
 * each StatChange picks between a stat change and a status effect and looks up the targets through
 * CharacterManager. After the whole list it hands on to the base Activate.
 */
using Microsoft.Xna.Framework;

namespace GrandClassMelee
{
    class PassiveStatAbility : Ability
    {
        private Target target;
        private StatChange[] statChanges;

        public Target Target
        {
            get { return target; }
        }

        public StatChange[] StatChanges
        {
            get { return statChanges; }
        }

        /// <summary>
        /// statChanges may be empty, in which case Activate changes nothing and only runs the base
        /// Activate.
        /// </summary>
        public PassiveStatAbility(string name, string description, int icon, Trigger trigger, GameSound gameSound, Target target, params StatChange[] statChanges)
            : base(name, description, icon, trigger, gameSound)
        {
            this.target = target;
            this.statChanges = statChanges;
        }

        /// <summary>
        /// The base BeginCasting is not called, so activation happens within this same call with no
        /// casting step in between.
        /// </summary>
        public override void BeginCasting(PlayerIndex index, CharacterManager characterManager, bool isPrimaryAbility)
        {
            Activate(index, characterManager, isPrimaryAbility);
        }

        public override void Activate(PlayerIndex index, CharacterManager characterManager, bool isPrimaryAbility)
        {
            foreach (StatChange statChange in statChanges)
            {
                // Status.None means the Stat, Amount, IsMultiplied and IsMagic fields drive a stat
                // change; any other Status is added as a status effect using only Status and
                // Duration.
                if (statChange.Status == Status.None)//checks if this statChange will change a stat instead of a status
                {
                    // A Target value other than these three leaves this change unapplied.
                    switch (Target)
                    {//Queries the characterManager depending on what the target is
                        case Target.Self:
                            characterManager.Character(index).ChangeStat(statChange.Stat, statChange.Duration, statChange.Amount, statChange.IsMultiplied, statChange.IsMagic);
                            break;
                        case Target.Enemy:
                            foreach (Character character in characterManager.EnemyCharacters(index))
                                character.ChangeStat(statChange.Stat, statChange.Duration, statChange.Amount, statChange.IsMultiplied, statChange.IsMagic);
                            break;
                        case Target.Friendly:
                            foreach (Character character in characterManager.FriendlyCharacters(index))
                                character.ChangeStat(statChange.Stat, statChange.Duration, statChange.Amount, statChange.IsMultiplied, statChange.IsMagic);
                            break;
                    }
                }
                else
                {
                    switch (Target)
                    {//Queries the characterManager depending on what the target is
                        case Target.Self:
                            characterManager.Character(index).addStatus(statChange.Status, statChange.Duration);
                            break;
                        case Target.Enemy:
                            foreach (Character character in characterManager.EnemyCharacters(index))
                                character.addStatus(statChange.Status, statChange.Duration);
                            break;
                        case Target.Friendly:
                            foreach (Character character in characterManager.FriendlyCharacters(index))
                                character.addStatus(statChange.Status, statChange.Duration);
                            break;
                    }
                }
            }
            // Called once, after every change in the list has been applied to its targets.
            base.Activate(index, characterManager, isPrimaryAbility);
        }
    }
}
