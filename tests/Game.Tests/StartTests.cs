/*
 * One run of a wait and a quit has to log the splash scene's loading, its load and the start's
 * quit.
 */
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartLoadsTheSplashSceneRunsFramesAndQuits()
        {
            string log = GameProcess.Run("wait 1", "quit");
            Assert.Contains("[start] loading SplashScene", log);
            Assert.Contains("[scene] loaded SplashScene", log);
            Assert.Contains("[start] quit", log);
        }
    }
}
