// Gems live in the platform's wallet (stubs/LCD): the game server credits gem rewards to it, and
// the client's top bar reads it back.
using System.IO;
using Xunit;

namespace Game.Tests
{
    public class GemWalletTests
    {
        [Fact]
        public void ACollectedMailboxGemRewardLandsInThePlatformWallet()
        {
            string data = GameProcess.NewDataFolder();
            string log = GameProcess.RunIn(data, GameProcess.Script(GameProcess.ToWorldMapHintDismissed, new[] { "server reward L_GEM 30" },
                GameProcess.OpenMailboxRewards, new[]
            {
                "key Escape", "wait 1",
                "tap CollectRewardSlotController.CollectRewardAction", "wait 2", "key Escape", "wait 3",
                "get CurrencyButtonGroupController.gemsText.text",
            }));
            Assert.Matches(@"\[server\] gems given: \+30 GEM, platform wallet of user \d+ now 30", log);
            Assert.Equal("30", GameProcess.Value(log, "CurrencyButtonGroupController.gemsText.text"));
            Assert.Contains("hardCurrency=30", File.ReadAllLines(Path.Combine(data, "lcd_account.txt")));
        }
    }
}
