using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace GrandClassMelee.Tests
{
    /// <summary>
    /// The class tables and each kind of ability, through the game's own JobManager, Character and
    /// GameplayScreen. Characters are built as NextCharacterMenuScreen builds them; a round is
    /// reached as it reaches one (LoadingScreen.Load with a GameplayScreen and a CountingScreen),
    /// so GameplayScreen updates the characters and player one's keys reach them (X casts the
    /// primary ability, Y the secondary). One frame updates a character by 16 ms.
    /// </summary>
    public class AbilityTests
    {
        [Fact]
        public void EveryRoundIsFilledOnceAndEachClassLeadsOnlyToClassesOfTheNextRound()
        {
            using (GameRun run = new GameRun())
            {
                JobManager jobs = run.Screens.JobManager;
                for (int r = 0; r < 8; r++)
                    jobs.addRound(r);
                List<Job>[] rounds = Enumerable.Range(0, 8).Select(r => jobs.Light.GetRound(r)).ToArray();
                int[] counts = rounds.Select(round => round.Count).ToArray();
                // NextCharacterMenuScreen adds its round each time it opens: a second call adds nothing.
                for (int r = 0; r < 8; r++)
                    jobs.addRound(r);

                Assert.Equal(counts, rounds.Select(round => round.Count));
                Assert.All(rounds, round => Assert.NotEmpty(round));
                Assert.All(rounds.SelectMany(round => round), job => Assert.NotNull(job.Image));

                // What the next round offers a class (getNextJobs, as the menus ask it) must be
                // exactly the classes it names; a name missing from that round breaks the rule.
                List<string> broken = new List<string>();
                for (int r = 0; r < 7; r++)
                    foreach (Job job in rounds[r])
                    {
                        Jobs[] offered = jobs.Light.getNextJobs(job.JobID, r + 1).Select(j => j.JobID).ToArray();
                        if (job.NextJobs.Length == 0 || !offered.OrderBy(j => j).SequenceEqual(job.NextJobs.Distinct().OrderBy(j => j)))
                            broken.Add("round " + r + " " + job.Name + " names " + string.Join(",", job.NextJobs) +
                                "; round " + (r + 1) + " offers " + string.Join(",", offered));
                    }
                Assert.True(broken.Count == 0, string.Join("\n", broken));
                Assert.All(rounds[7], job => Assert.Empty(job.NextJobs));
            }
        }

        [Fact]
        public void AChosenClassGivesItsAbilityAndPassivesApplyAsEachRoundStarts()
        {
            using (GameRun run = new GameRun())
            {
                Job squire = Job(run, 0, Jobs.Squire);
                Character character = Join(run, PlayerIndex.One, 0, squire, null);

                Assert.Same(squire.Ability, character.PrimaryAbility);
                Assert.Equal("", character.SecondaryAbility.Name);
                // Durable: Stamina x1.5, so 6 hearts' worth becomes 9 and the round starts full.
                Assert.Equal(9, character.Stamina);
                Assert.Equal(9, character.Health);

                // Next round, as NextCharacterMenuScreen starts it: a new class and the kept ability.
                Job pikeman = Job(run, 1, Jobs.Pikeman);
                character.StartRound(pikeman, character.PreviousAbility.ElementAt(0));

                Assert.Same(pikeman.Ability, character.PrimaryAbility);
                Assert.Same(squire.Ability, character.SecondaryAbility);
                // The kept passive applies again, to the new class's 6, and does not stack.
                Assert.Equal(9, character.Stamina);
                Assert.Equal(9, character.Health);
            }
        }

        [Fact]
        public void PrayHealsOnlyOnceItsCastTimeHasPassedAndNotAgainUntilItsCooldownIsOver()
        {
            using (GameRun run = new GameRun())
            {
                Character acolyte = Join(run, PlayerIndex.One, 0, Job(run, 1, Jobs.Acolyte), null);
                Join(run, PlayerIndex.Two, 1, Job(run, 0, Jobs.Squire), null);
                Play(run);
                acolyte.ChangeStat(Stat.Health, 0, -4, false, false);
                Assert.Equal(2, acolyte.Health);

                // Pray: 1.5 s cast (94 updates of 16 ms), then +1 heart and a 3 s cooldown.
                run.Press(Keys.X);
                run.Frames(83);
                Assert.Equal(CharacterState.Casting, acolyte.CharacterState);
                Assert.Equal(2, acolyte.Health);
                run.Frames(15);
                Assert.NotEqual(CharacterState.Casting, acolyte.CharacterState);
                Assert.Equal(4, acolyte.Health);
                Assert.InRange(acolyte.CoolDownTimer1, 2800, 3000);

                // During the cooldown a cast does nothing, nor restarts the cooldown.
                int cooldown = acolyte.CoolDownTimer1;
                run.Press(Keys.X);
                Assert.Equal(CharacterState.Idle, acolyte.CharacterState);
                Assert.Equal(cooldown - 4 * 16, acolyte.CoolDownTimer1);
                run.Seconds(2);
                Assert.Equal(4, acolyte.Health);

                // Once it is over, the next press casts again.
                run.Seconds(1.1);
                run.Press(Keys.X);
                Assert.Equal(CharacterState.Casting, acolyte.CharacterState);
            }
        }

        [Fact]
        public void ProjectileAndBeamAbilitiesPutTheirEffectsIntoPlay()
        {
            using (GameRun run = new GameRun())
            {
                // A Vicar (White Fire, a beam with a 1 s cast) who kept a Savant's Magic Bolt.
                Ability magicBolt = Job(run, 0, Jobs.Savant).Ability;
                Character vicar = Join(run, PlayerIndex.One, 0, Job(run, 6, Jobs.Vicar), magicBolt);
                Join(run, PlayerIndex.Two, 1, Job(run, 0, Jobs.Squire), null);
                GameplayScreen round = Play(run);

                // An instant projectile goes into CharacterManager.EffectList on the press.
                run.Hold(Keys.Y);
                run.Frames(1);
                run.Hold();
                Assert.Contains(run.Characters.EffectList, e => e is ProjectileEffect p &&
                    p.Projectile == ProjectileTexture.MagicBolt && p.PlayerIndex == PlayerIndex.One);
                run.Frames(2);

                // The beam goes in when its cast ends, inside GameplayScreen's character update,
                // which moves CharacterManager's effects into its own list in that same update.
                run.Press(Keys.X);
                Assert.Equal(CharacterState.Casting, vicar.CharacterState);
                for (int i = 0; i < 80 && vicar.CharacterState == CharacterState.Casting; i++)
                    run.Frames(1);
                Assert.Equal(CharacterState.FinishCast, vicar.CharacterState);
                Assert.Contains(round.EffectList, e => e is BeamEffect b &&
                    b.Beam == ProjectileTexture.WhiteFire && b.PlayerIndex == PlayerIndex.One);
            }
        }

        [Fact]
        public void LungeStartsItsTechniqueAndHalftimeHalvesItsCooldown()
        {
            using (GameRun run = new GameRun())
            {
                Job swordsman = Job(run, 1, Jobs.Swordsman);
                Character player = Join(run, PlayerIndex.One, 0, swordsman, null);
                // A Diviner (Divine Mind: Halftime) who kept the Swordsman's Lunge.
                Character diviner = Join(run, PlayerIndex.Two, 1, Job(run, 7, Jobs.Diviner), swordsman.Ability);
                Play(run);
                Assert.True(diviner.StatusList.Contains(Status.Halftime));

                run.Hold(Keys.X);
                run.Frames(1);
                run.Hold();
                Assert.Equal(CharacterState.PhysicalAbility, player.CharacterState);
                Assert.Equal(Technique.HolyStrike, player.CurrentTechnique);
                Assert.True(player.Leaping);
                Assert.Equal(5000, player.CoolDownTimer1);

                // Player two's pad, as GameplayScreen hands a secondary cast on.
                diviner.SecondaryAbility.BeginCasting(PlayerIndex.Two, run.Characters, false);
                Assert.Equal(CharacterState.PhysicalAbility, diviner.CharacterState);
                Assert.Equal(Technique.HolyStrike, diviner.CurrentTechnique);
                Assert.Equal(2500, diviner.CoolDownTimer2);
            }
        }

        static Job Job(GameRun run, int round, Jobs id)
        {
            run.Screens.JobManager.addRound(round);
            return run.Screens.JobManager.Light.GetRound(round).Single(job => job.JobID == id);
        }

        static Character Join(GameRun run, PlayerIndex player, int team, Job job, Ability kept)
        {
            Character character = new Character(run.Screens, player, Path.Light, run.Screens.random.Next());
            run.Characters.AddCharacter(character, team);
            character.StartRound(job, kept);
            return character;
        }

        /// <summary>
        /// Starts the round as NextCharacterMenuScreen does, skipping the loading wait and the
        /// count of three with Space (A) as a player may, and returns once the round has focus.
        /// </summary>
        static GameplayScreen Play(GameRun run)
        {
            GameplayScreen round = new GameplayScreen(run.Screens.Round + 1);
            LoadingScreen.Load(run.Screens, true, PlayerIndex.One, new GameScreen[] { round, new CountingScreen() });
            run.Press(Keys.Space);
            for (int i = 0; !(run.Top is CountingScreen); i++)
            {
                Assert.True(i < 600, "The round did not load.");
                run.Frames(1);
            }
            GameScreen count = run.Top;
            for (int i = 0; !count.IsExiting; i++)
            {
                Assert.True(i < 10, "The count did not end.");
                run.Press(Keys.Space);
            }
            Assert.True(round.IsActive);
            return round;
        }
    }
}
