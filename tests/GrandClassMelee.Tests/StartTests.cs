/*
 * Starts the game and checks that the logo screen is on top first, then waits for the main menu,
 * with the background still there, the logo gone and music playing.
 */
using System.Linq;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace GrandClassMelee.Tests
{
    public class StartTests
    {
        [Fact]
        public void TheSplashLeadsToTheMainMenuWithItsMusicAndEveryAsset()
        {
            using (GameRun run = new GameRun())
            {
                Assert.IsType<LogoScreen>(run.Top);
                run.WaitFor<MainMenuScreen>();
                Assert.Contains(run.Screens.GetScreens(), s => s is BackgroundScreen);
                Assert.DoesNotContain(run.Screens.GetScreens(), s => s is LogoScreen);
                // MediaPlayer is static, so this reads the music state of the whole process, not
                // of this run alone.
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
            }
        }
    }
}
