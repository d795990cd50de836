/*
 * Boots the game in a fresh data folder, reads the splash's play text, its user id text and the
 * platform's user id, then quits; the test passes when boot reaches BootReady and the splash shows
 * that same id.
 */
using Xunit;

namespace Game.Tests
{
    // The trunk: the boot to the splash screen.
    public class BootTests
    {
        [Fact]
        public void BootReachesTheSplashWithThePlayButtonAndTheUserId()
        {
            string log = GameProcess.Run("wait 3", "get SplashSceneController.playText.text",
                "get SplashSceneController.userIdText.text", "get LCDController.instance.UserId", "quit");
            Assert.Contains("InitializationManager: State changed to: BootReady", log);
            Assert.Contains("[get] SplashSceneController.playText.text = PLAY", log);
            string id = GameProcess.Value(log, "LCDController.instance.UserId");
            // Value returns null when no get line matched, so this check also fails if the user id
            // was never printed.
            Assert.False(string.IsNullOrEmpty(id));
            Assert.Contains("[get] SplashSceneController.userIdText.text = " + id, log);
        }
    }
}
