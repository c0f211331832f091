using System;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace GrandClassMelee.Tests
{
    /// <summary>
    /// The menu screens, driven by key presses through the ScreenManager as the game wires it.
    /// </summary>
    public class ScreenTests
    {
        // Game.Exit in MonoGame 3.8 only raises this flag; the platform acts on it in Tick, which
        // GameRun never calls (it steps Update and Draw itself), so the test host keeps running.
        static bool ExitRequested(GameRun run)
        {
            return (bool)typeof(Game).GetField("_shouldExit", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(run.Game);
        }

        static T Read<T>(object screen, string field)
        {
            return (T)screen.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(screen);
        }

        // One human: Local Game, join, pick the class, pick the team, then Confirm; the other
        // slots are computers.
        static GameplayScreen PlayAlone(GameRun run)
        {
            run.WaitFor<MainMenuScreen>();
            run.Press(Keys.Space);
            run.WaitFor<NextCharacterMenuScreen>();
            run.Press(Keys.Space, Keys.Space, Keys.Space);
            run.WaitFor<TeamMenuScreen>();
            run.Press(Keys.Space);
            return run.WaitFor<GameplayScreen>(20);
        }

        [Fact]
        public void MainMenuEntriesOpenOptionsTutorialAndBalancingAndEndQuitsOnceAccepted()
        {
            using (GameRun run = new GameRun())
            {
                MainMenuScreen menu = run.WaitFor<MainMenuScreen>();

                run.Press(Keys.Down, Keys.Space);
                run.WaitFor<OptionsMenuScreen>();
                run.Press(Keys.Back);
                Assert.Same(menu, run.WaitFor<MainMenuScreen>());

                run.Press(Keys.Down, Keys.Space);
                run.WaitFor<TutorialMenuScreen>();
                run.Press(Keys.Back);
                run.WaitFor<MainMenuScreen>();

                run.Press(Keys.Down, Keys.Space);
                Assert.Equal(new[] { "class_balancing" }, Read<string[]>(run.WaitFor<ImageMenuScreen>(), "imageName"));
                run.Press(Keys.Back);
                run.WaitFor<MainMenuScreen>();

                run.Press(Keys.Down, Keys.Space);
                Assert.Equal("Quit the game?", Read<string>(run.WaitFor<MessageBoxScreen>(), "message"));
                Assert.False(ExitRequested(run));
                run.Press(Keys.Space);
                Assert.True(ExitRequested(run));
            }
        }

        [Fact]
        public void MenuSelectionWrapsAroundAndCancellingTheQuitBoxLeavesTheMenuAsItWas()
        {
            using (GameRun run = new GameRun())
            {
                MainMenuScreen menu = run.WaitFor<MainMenuScreen>();

                // Up from the first entry selects the last, End.
                run.Press(Keys.Up, Keys.Space);
                run.WaitFor<MessageBoxScreen>();

                // Cancelling the box leaves the menu there, the game running and End selected.
                run.Press(Keys.Back);
                Assert.Same(menu, run.WaitFor<MainMenuScreen>());
                Assert.False(ExitRequested(run));
                run.Press(Keys.Space);
                run.WaitFor<MessageBoxScreen>();
                run.Press(Keys.Back);
                run.WaitFor<MainMenuScreen>();
                Assert.False(ExitRequested(run));

                // Down from the last entry selects the first, Local Game.
                run.Press(Keys.Down, Keys.Space);
                run.WaitFor<NextCharacterMenuScreen>();
                Assert.DoesNotContain(run.Screens.GetScreens(), s => s is MainMenuScreen);
            }
        }

        [Fact]
        public void OptionsStepSoundMusicSeasonAndRoundLength()
        {
            using (GameRun run = new GameRun())
            {
                run.WaitFor<MainMenuScreen>();
                run.Press(Keys.Down, Keys.Space);
                run.WaitFor<OptionsMenuScreen>();
                ScreenManager screens = run.Screens;

                // The settings are static and carry over from other tests: each is stepped left
                // then right (back to where it was), and the two values must be one step apart.
                run.Press(Keys.Left);
                float soundDown = screens.SoundManager.Volume;
                run.Press(Keys.Right);
                float soundUp = screens.SoundManager.Volume;
                Assert.Equal(soundUp == 0 ? 1f : soundUp - 0.1f, soundDown, 3);

                run.Press(Keys.Down, Keys.Left);
                float musicDown = screens.MusicManager.MaxVolume;
                run.Press(Keys.Right);
                float musicUp = screens.MusicManager.MaxVolume;
                Assert.Equal(musicUp == 0 ? 1f : musicUp - 0.1f, musicDown, 3);

                run.Press(Keys.Down, Keys.Left);
                Season seasonDown = screens.season;
                Assert.Equal(seasonDown, screens.currentSeason);
                run.Press(Keys.Right);
                Assert.Equal(seasonDown == Season.Winter ? Season.Random : seasonDown + 1, screens.season);
                Assert.Equal(screens.season, screens.currentSeason);

                int[] lengths = { 60000, 120000, 300000, -1 };
                run.Press(Keys.Down, Keys.Left);
                int timeDown = Array.IndexOf(lengths, screens.gamePlayTimer);
                run.Press(Keys.Right);
                int timeUp = Array.IndexOf(lengths, screens.gamePlayTimer);
                Assert.NotEqual(-1, timeDown);
                Assert.Equal((timeDown + 1) % lengths.Length, timeUp);

                // Back returns to the main menu.
                run.Press(Keys.Down, Keys.Space);
                run.WaitFor<MainMenuScreen>();
            }
        }

        [Fact]
        public void TutorialOpensEachPageAndPagesThroughTheRules()
        {
            using (GameRun run = new GameRun())
            {
                run.WaitFor<MainMenuScreen>();
                run.Press(Keys.Down, Keys.Down, Keys.Space);
                run.WaitFor<TutorialMenuScreen>();

                // Game Rules: select steps through its three pictures and leaves after the last.
                run.Press(Keys.Space);
                ImageMenuScreen rules = run.WaitFor<ImageMenuScreen>();
                Assert.Equal(new[] { "gamerulespage1", "gamerulespage2", "abilitymechanics" }, Read<string[]>(rules, "imageName"));
                run.Press(Keys.Space, Keys.Space);
                Assert.Equal(2, Read<int>(rules, "currentImage"));
                Assert.False(rules.IsExiting);
                run.Press(Keys.Space);
                Assert.True(rules.IsExiting);
                run.WaitFor<TutorialMenuScreen>();

                foreach (string page in new[] { "controls", "classtree", "credits" })
                {
                    run.Press(Keys.Down, Keys.Space);
                    Assert.Equal(new[] { page }, Read<string[]>(run.WaitFor<ImageMenuScreen>(), "imageName"));
                    run.Press(Keys.Back);
                    run.WaitFor<TutorialMenuScreen>();
                }

                // Back returns to the main menu.
                run.Press(Keys.Down, Keys.Space);
                run.WaitFor<MainMenuScreen>();
            }
        }

        [Fact]
        public void PauseMenuResumesOrQuitsToTheMainMenuOnceConfirmed()
        {
            using (GameRun run = new GameRun())
            {
                GameplayScreen gameplay = PlayAlone(run);
                float volume = run.Screens.MusicManager.MaxVolume;

                // Start pauses; Resume Game (the first entry) goes back to the same round.
                run.Press(Keys.Enter);
                run.WaitFor<PauseMenuScreen>();
                Assert.True(run.Screens.MusicManager.MaxVolume < volume);
                run.Press(Keys.Space);
                Assert.Same(gameplay, run.WaitFor<GameplayScreen>());
                Assert.Equal(volume, run.Screens.MusicManager.MaxVolume, 3);

                // Back pauses; Quit Game asks first, and accepting ends the match.
                run.Press(Keys.Escape);
                run.WaitFor<PauseMenuScreen>();
                run.Press(Keys.Down, Keys.Space);
                Assert.Equal("Are you sure you want\nto quit this game?", Read<string>(run.WaitFor<MessageBoxScreen>(), "message"));
                run.Press(Keys.Space);
                run.WaitFor<MainMenuScreen>();
                Assert.Contains(run.Screens.GetScreens(), s => s is BackgroundScreen);
                Assert.DoesNotContain(run.Screens.GetScreens(), s => s is GameplayScreen);
                Assert.Equal(0, run.Screens.Round);
                Assert.Empty(run.Characters.EveryCharacter);
                Assert.Equal(volume, run.Screens.MusicManager.MaxVolume, 3);
            }
        }

        [Fact]
        public void UnpluggingAHumansPadPausesTheRoundAndAComputersSlotDoesNot()
        {
            using (GameRun run = new GameRun())
            {
                GameplayScreen gameplay = PlayAlone(run);
                Assert.IsType<AI>(run.Characters.Character(PlayerIndex.Two));

                // A pad that was connected and now is not (a fresh state reads as unplugged).
                InputState computerUnplugged = new InputState();
                computerUnplugged.GamePadWasConnected[(int)PlayerIndex.Two] = true;
                gameplay.HandleInput(computerUnplugged);
                Assert.DoesNotContain(run.Screens.GetScreens(), s => s is PauseMenuScreen);

                InputState humanUnplugged = new InputState();
                humanUnplugged.GamePadWasConnected[(int)PlayerIndex.One] = true;
                gameplay.HandleInput(humanUnplugged);
                Assert.Contains(run.Screens.GetScreens(), s => s is PauseMenuScreen);
            }
        }
    }
}
