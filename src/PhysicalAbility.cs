/*
 * An ability whose effect is a character technique. BeginCasting checks that the character can
 * cast and that the chosen slot's cooldown has run out. It then restarts that slot's cooldown and
 * calls Activate, which performs the technique and then the base activation.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace GrandClassMelee
{
    class PhysicalAbility : CastableAbility
    {
        Technique technique;

        public Technique Technique
        {
            get { return technique; }
        }

        public PhysicalAbility(string name, string description, int icon, Trigger trigger, GameSound gameSound, double cooldown, Technique technique)
            : base(name, description, icon, trigger, gameSound, 0, cooldown)
        {
            this.technique = technique;
        }

        public override void BeginCasting(PlayerIndex index, CharacterManager characterManager, bool isPrimaryAbility)
        {
            Character character = characterManager.Character(index);

            if (character.CastAvailable)
            {
                int cooldownTimer;
                if (isPrimaryAbility)
                    cooldownTimer = character.CoolDownTimer1;
                else
                    cooldownTimer = character.CoolDownTimer2;

                // The primary flag picks which of the character's two cooldown timers is checked
                // and later reset; nothing happens while that timer is above zero.
                if (cooldownTimer <= 0)
                {
                    // Cooldown is in seconds; 3.5 becomes 3500 ms, or 1750 under the Halftime
                    // status, and integer division drops any odd millisecond.
                    int cooldownMilliseconds = (int)(Cooldown * 1000);

                    if (character.StatusList.Contains(Status.Halftime))
                    {
                        cooldownMilliseconds /= 2;
                    }

                    if (isPrimaryAbility)
                        character.CoolDownTimer1 = cooldownMilliseconds;
                    else
                        character.CoolDownTimer2 = cooldownMilliseconds;

                    Activate(index, characterManager, isPrimaryAbility);
                }
            }
        }

        public override void Activate(PlayerIndex index, CharacterManager characterManager, bool isPrimaryAbility)
        {
            // Do everything this technique does
            characterManager.Character(index).DoTechnique(Technique);
            base.Activate(index, characterManager, isPrimaryAbility);
        }
    }
}
