using Microsoft.Xna.Framework;

namespace GrandClassMelee
{
    /// <summary>
    /// An ability a Job gives its character. The plain Ability does nothing but play its sound;
    /// it also fills an empty ability slot.
    /// </summary>
    public class Ability
    {
        #region Fields and Properties

        string name;
        /// <summary>
        /// The name shown for the ability.
        /// </summary>
        public string Name
        {
            get { return name; }
        }

        string description;
        /// <summary>
        /// What the ability does, as shown on the selection screen.
        /// </summary>
        public string Description
        {
            get { return description; }
        }

        int icon;
        /// <summary>
        /// The 1-based row of the ability's icon in AbilityIcons; 0 means no icon.
        /// </summary>
        public int Icon
        {
            get { return icon; }
        }

        Trigger trigger;
        /// <summary>
        /// When the ability fires.
        /// </summary>
        public Trigger Trigger
        {
            get { return trigger; }
        }

        GameSound gameSound;
        /// <summary>
        /// The sound played when the ability activates.
        /// </summary>
        public GameSound GameSound
        {
            get { return gameSound; }
        }

        int finishCastTime;
        /// <summary>
        /// How long, in milliseconds, the character stays in FinishCast after the ability fires.
        /// </summary>
        public int FinishCastTime
        {
            get { return finishCastTime; }
            set { finishCastTime = value; }
        }
        #endregion

        /// <summary>
        /// An empty ability: no name, no icon, no trigger and no sound.
        /// </summary>
        public Ability()
            : this("", "", 0, Trigger.None, GameSound.None)
        {
        }

        public Ability(string name, string description, int icon, Trigger trigger, GameSound gameSound)
        {
            this.name = name;
            this.description = description;
            this.icon = icon;
            this.trigger = trigger;
            this.gameSound = gameSound;
        }

        /// <summary>
        /// Starts using the ability. The plain Ability has nothing to cast.
        /// </summary>
        public virtual void BeginCasting(PlayerIndex index, CharacterManager characterManager, bool isPrimaryAbility)
        {
        }

        /// <summary>
        /// Fires the ability: plays its sound.
        /// </summary>
        public virtual void Activate(PlayerIndex index, CharacterManager characterManager, bool isPrimaryAbility)
        {
            characterManager.SoundManager.PlaySound(GameSound);
        }
    }
}
