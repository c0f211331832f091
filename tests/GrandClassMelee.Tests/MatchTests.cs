using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace GrandClassMelee.Tests
{
    /// <summary>
    /// A whole match through the game as GrandClassGame wires it: selection, teams, the round,
    /// scoring, promotion to the next class, and the ends of the trial and of the full game.
    /// Rounds end by killing blows delivered as GameplayScreen delivers hits (Character.Struck),
    /// never by the round timer.
    /// </summary>
    public class MatchTests
    {
        static T Read<T>(object screen, string field) =>
            (T)screen.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(screen);

        static bool Showing<T>(GameRun run) where T : GameScreen => run.Screens.GetScreens().Any(s => s is T);

        // Builds a human of the Light path as NextCharacterMenuScreen does, with the first class
        // of the given round index (GameplayScreen(n) plays the classes of index n - 1).
        static Character Join(GameRun run, PlayerIndex player, int team, int round)
        {
            ScreenManager screens = run.Screens;
            screens.JobManager.addRound(round);
            Character character = new Character(screens, player, Path.Light, screens.random.Next());
            screens.CharacterManager.AddCharacter(character, team);
            character.StartRound(screens.JobManager.Light.GetRound(round)[0], null);
            return character;
        }

        // Loads the round as NextCharacterMenuScreen and TeamMenuScreen do (null: the game does).
        // A skips the loading wait and the count, as a player may; returns once the round has focus.
        static void Play(GameRun run, int? round = null)
        {
            if (round != null)
                LoadingScreen.Load(run.Screens, true, PlayerIndex.One, new GameplayScreen(round.Value), new CountingScreen());
            run.Press(Keys.Space);
            CountingScreen count = run.WaitFor<CountingScreen>(10);
            for (int i = 0; !count.IsExiting; i++)
            {
                Assert.True(i < 10, "The count did not end.");
                run.Press(Keys.Space);
            }
            GameplayScreen gameplay = run.Screens.GetScreens().OfType<GameplayScreen>().Single();
            for (int i = 0; !gameplay.IsActive; i++)
            {
                Assert.True(i < 120, "The round did not take focus.");
                run.Frames(1);
            }
        }

        // Strikes each victim with a blow as heavy as its health, pushed away from the attacker,
        // as GameplayScreen lands a hit, until every victim lies dead.
        static void Fell(GameRun run, Character by, params Character[] victims)
        {
            for (int i = 0; !victims.All(v => v.CharacterState == CharacterState.Dead); i++)
            {
                Assert.True(i < 600, "The victims did not die.");
                foreach (Character victim in victims.Where(v => v.Health > 0))
                {
                    Vector2 away = victim.Position - by.Position;
                    away.Normalize();
                    victim.Struck(away, Stat.Health, 0, -victim.Health, false, true, false);
                }
                run.Frames(1);
            }
        }

        // Whether the round's end adds the ScoringScreen within the given frames.
        static bool Scoring(GameRun run, int frames = 60)
        {
            for (int i = 0; i < frames && !Showing<ScoringScreen>(run); i++)
                run.Frames(1);
            return Showing<ScoringScreen>(run);
        }

        // Player one (Blue) fells player two (Red), both of the round's first class; A hurries
        // the scoring on.
        static void Win(GameRun run, int round)
        {
            Character one = Join(run, PlayerIndex.One, 0, round - 1);
            Character two = Join(run, PlayerIndex.Two, 1, round - 1);
            Play(run, round);
            Fell(run, one, two);
            Assert.True(Scoring(run));
            run.Press(Keys.Space);
        }

        [Fact]
        public void OneHumanAgainstComputersPlaysARoundScoresAndIsPromotedForTheNext()
        {
            using (GameRun run = new GameRun())
            {
                ScreenManager screens = run.Screens;
                CharacterManager characters = run.Characters;
                run.WaitFor<MainMenuScreen>();
                run.Press(Keys.Space);
                NextCharacterMenuScreen selection = run.WaitFor<NextCharacterMenuScreen>();

                // Join, pick the first class; the round waits while player one still chooses.
                run.Press(Keys.Space, Keys.Space);
                Assert.Same(selection, run.Top);
                run.Press(Keys.Space);
                run.WaitFor<TeamMenuScreen>();
                run.Press(Keys.Space);
                Play(run);

                Assert.Equal(1, screens.Round);
                List<Character> playing = characters.EveryCharacter;
                Character one = characters.Character(PlayerIndex.One);
                AI[] ais = playing.OfType<AI>().ToArray();
                Assert.Equal(4, playing.Count);
                Assert.Equal(3, ais.Length);
                Assert.IsNotType<AI>(one);
                Assert.Same(screens.JobManager.Light.GetRound(0)[0], one.Job);
                Dictionary<AI, Job> before = ais.ToDictionary(ai => ai, ai => ai.Job);
                Job first = one.Job;
                Assert.False(characters.GameOver);

                Fell(run, one, ais);
                Assert.True(Scoring(run));
                Assert.Equal(new[] { PlayerIndex.One }, characters.Winner);
                // The point comes two seconds after the scoring opens.
                Assert.Equal(new int[4], screens.score);
                run.Seconds(1.8);
                Assert.Equal(new int[4], screens.score);
                run.Seconds(0.4);
                Assert.Equal(new[] { 1, 0, 0, 0 }, screens.score);

                // The next selection is round 2 ("Round " + (StartRound + Round + 1)).
                selection = run.WaitFor<NextCharacterMenuScreen>(10);
                Assert.Equal(2, screens.StartRound + screens.Round + 1);
                SelectionState[] states = Read<SelectionState[]>(selection, "PlayerSelectionState");
                Assert.Equal(SelectionState.ChoosingJob, states[0]);
                Assert.All(ais, ai => Assert.Equal(SelectionState.Computer, states[(int)ai.PlayerNumber]));
                List<Job> offered = Read<List<Job>[]>(selection, "nextJobs")[0];
                Assert.Equal(first.NextJobs.Distinct().OrderBy(j => j), offered.Select(j => j.JobID).OrderBy(j => j));
                Assert.Equal(offered, screens.JobManager.Light.getNextJobs(first.JobID, 1));

                // The second class offered, then the second ability: the previous class's one.
                run.Press(Keys.Right, Keys.Space);
                Assert.Same(selection, run.Top);
                Assert.Equal(new[] { first.Ability }, Read<List<Ability>[]>(selection, "prevAbilities")[0]);
                run.Press(Keys.Space);
                Play(run);

                Assert.Equal(2, screens.Round);
                Assert.Same(offered[1], one.Job);
                Assert.Same(first.Ability, one.SecondaryAbility);
                Assert.Equal(4, characters.EveryCharacter.Count);
                foreach (AI ai in ais)
                {
                    Assert.Same(ai, characters.Character(ai.PlayerNumber));
                    Assert.Contains(ai.Job.JobID, before[ai].NextJobs);
                    Assert.Same(before[ai].Ability, ai.SecondaryAbility);
                }
            }
        }

        [Fact]
        public void TheLastTeamStandingScoresWithItsFallenAndTheNextRoundWaitsForEveryHuman()
        {
            using (GameRun run = new GameRun())
            {
                Character one = Join(run, PlayerIndex.One, 0, 0);
                Character two = Join(run, PlayerIndex.Two, 0, 0);
                Character three = Join(run, PlayerIndex.Three, 1, 0);
                Play(run, run.Screens.Round + 1);

                // A fallen teammate leaves two teams standing: the round goes on.
                Fell(run, three, two);
                Assert.False(Scoring(run, 30));
                Fell(run, one, three);
                Assert.True(Scoring(run));
                run.Press(Keys.Space);
                run.Seconds(0.5);
                Assert.Equal(new[] { 1, 1, 0, 0 }, run.Screens.score);

                // Player one is Waiting, but player two (a human too) is still choosing.
                NextCharacterMenuScreen selection = run.WaitFor<NextCharacterMenuScreen>(10);
                run.Press(Keys.Space, Keys.Space);
                SelectionState[] states = Read<SelectionState[]>(selection, "PlayerSelectionState");
                Assert.Equal(new[] { SelectionState.Waiting, SelectionState.ChoosingJob, SelectionState.ChoosingJob, SelectionState.None }, states);
                run.Seconds(1);
                Assert.Same(selection, run.Top);
                Assert.False(Showing<LoadingScreen>(run));
                Assert.Equal(1, run.Screens.Round);
            }
        }

        [Fact]
        public void TheTrialEndsAfterRoundFiveAndItsScreenOnlyOffersSignInOrTheMenu()
        {
            Assert.True(Guide.IsTrialMode);
            using (GameRun run = new GameRun())
            {
                Win(run, 5);

                TrialOverScreen trial = run.WaitFor<TrialOverScreen>(10);
                Assert.Equal(new[] { 1, 0, 0, 0 }, run.Screens.score);
                Assert.False(Showing<NextCharacterMenuScreen>(run));
                // Nobody is signed in: A only explains why nothing can be bought.
                run.Press(Keys.Space);
                Assert.Equal("You must sign in\n to buy the trial.", Read<string>(run.WaitFor<MessageBoxScreen>(), "message"));
                run.Press(Keys.Back);
                Assert.Same(trial, run.WaitFor<TrialOverScreen>());

                run.Press(Keys.Back);
                run.WaitFor<MainMenuScreen>(10);
                Assert.DoesNotContain(run.Screens.GetScreens(), s => s is TrialOverScreen);
                Assert.Equal(0, run.Screens.Round);
                Assert.Equal(new int[4], run.Screens.score);
                Assert.Empty(run.Characters.EveryCharacter);
            }
        }

        [Fact]
        public void TheFullGameGoesOnAfterRoundFiveAndEndsAfterRoundEight()
        {
            try
            {
                Guide.IsTrialMode = false;
                using (GameRun run = new GameRun())
                {
                    Win(run, 5);
                    run.WaitFor<NextCharacterMenuScreen>(10);
                    Assert.Equal(5, run.Screens.Round);

                    // Round 8 started as the selection would start it.
                    Win(run, 8);

                    run.WaitFor<WinningScreen>(10);
                    Assert.Equal(new[] { 2, 0, 0, 0 }, run.Screens.score);
                    Assert.False(Showing<NextCharacterMenuScreen>(run));
                    run.Press(Keys.Space);
                    run.WaitFor<MainMenuScreen>(10);
                    Assert.DoesNotContain(run.Screens.GetScreens(), s => s is WinningScreen);
                    Assert.Equal(0, run.Screens.Round);
                    Assert.Equal(new int[4], run.Screens.score);
                    Assert.Empty(run.Characters.EveryCharacter);
                }
            }
            finally
            {
                Guide.IsTrialMode = true;
            }
        }
    }
}
