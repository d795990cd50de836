// After the battle: the win and lose screens, the earned loot and collect rewards
// popups, and the hero and tower cards, each run from the start as a player does.
using System.Collections.Generic;
using System.Linq;
using Xunit;
using static Game.Tests.GameProcess;

namespace Game.Tests
{
    /// <summary>
    /// Each test plays a whole path from the world map or the splash scene and reads the screens
    /// that follow a battle or a reward, checking both the server lines and the labels.
    /// </summary>
    public class PostBattleTests
    {
        // A mailbox reward, seen after the leaderboard's ranking answer, and its popup opened.
        static string[] MailboxReward(string loot, int amount)
        {
            // The "server reward" step adds a reward with the given loot id and amount. The two
            // Escapes leave the leaderboard for the map before the rewards button on the mailbox
            // bar is tapped.
            return new[]
            {
                "server reward " + loot + " " + amount,
                "tap WorldMapUIManager.OpenLeaderboard", "wait 3", "key Escape", "wait 3", "key Escape", "wait 3",
                "tap MailboxBarController.OnRewardsButtonClick", "wait 3",
            };
        }

        /// <summary>
        /// The path prefix of the results controller, joined with a dot and a member name in each
        /// "get".
        /// </summary>
        const string Results = "PostBattleScreenManager.resultsController";

        [Fact]
        public void WinShowsTheEarnedLootThenTheLevelUpOnTheMapWithTheStageCleared()
        {
            // Knights, archers and scouts sent out in turn, with the tower's arrows, bring down the
            // enemy tower.
            var play = new List<string>();
            // The 90 taps cycle the deck buttons 0, 1, 2 through i % 3. At i = 0, 10, ..., 80 the
            // tutorial is hidden and the tower skill fired, 9 times in all.
            for (int i = 0; i < 90; i++)
            {
                play.Add("tap LevelManager.deckButtonsList." + (i % 3) + ".ButtonClick");
                // The tower skill's tutorial shows when it is ready again; it is closed first.
                if (i % 10 == 0) play.AddRange(new[] { "tap MessageLabelController.Hide false", "tap LevelManager.towerSkillButtonController.TriggerTowerSkill" });
            }
            // The reads after the win are the message, the coins and experience labels and the
            // tap-to-continue text, then a name and a quantity for each of the four loot slots.
            var gets = new List<string> { "get WinController.winMessage.activeSelf", "get " + Results + ".coinsEarnedText.text",
                "get " + Results + ".playerXpEarnedText.text", "get " + Results + ".tapToContinueText.gameObject.activeSelf" };
            for (int i = 0; i < 4; i++)
            {
                gets.Add("get " + Results + ".lootSlots." + i + ".treasureName.text");
                gets.Add("get " + Results + ".lootSlots." + i + ".treasureQuantity.text");
            }
            const string Gems = "CurrencyButtonGroupController.gemsText.text";
            // Play runs the step lists one after another: the gems on the map, then the battle
            // path, the taps, the dialog close, the reads and the level-up screen. The battle path
            // skips its first ToWorldMap.Length steps, which relies on IntoFirstBattle beginning
            // with the ToWorldMap steps that have already run.
            string log = Play(ToWorldMap, new[] { "get " + Gems }, IntoFirstBattle.Skip(ToWorldMap.Length), play,
                new[] { "tap PveDialogMessageController.Close", "wait 15" }, gets, new[]
            {
                "tap WinController.Clicked", "wait 15",
                "get LevelUpResultController.oldLevelLabel.text", "get LevelUpResultController.newLevelLabel.text",
                "get LevelUpResultController.messageLabel.text", "get " + Gems,
            });
            // The end answer sums up the stage as won, with 4 rewards, 50 coins and 10 hero
            // experience, and the JSON report below repeats the experience for the knight.
            Assert.Contains("[server] /pve/end: ok (SD_C001S001 won, 4 rewards, 50 coins, 10 hero xp)", log);
            // The battle's end report: each hero's experience before the battle and what it gained.
            Assert.Contains("\"hero1\":{\"id\":\"H_KNIGHT\"", log);
            Assert.Contains("\"xpInitial\":0,\"xpGained\":10}", log);
            Assert.Equal("True", GameProcess.Value(log, "WinController.winMessage.activeSelf"));
            // The stage's own coins, apart from the 100 of its loot; the first clear's experience.
            Assert.Equal("+50", GameProcess.Value(log, Results + ".coinsEarnedText.text"));
            // The experience label shows +120, and the same 120 appears in the fourth loot slot.
            Assert.Equal("+120", GameProcess.Value(log, Results + ".playerXpEarnedText.text"));
            // Each slot's name and quantity are joined by a space, so slot 0 gives "Coin +100".
            string[] loot = Enumerable.Range(0, 4).Select(i => GameProcess.Value(log, Results + ".lootSlots." + i + ".treasureName.text")
                + " " + GameProcess.Value(log, Results + ".lootSlots." + i + ".treasureQuantity.text")).ToArray();
            Assert.Equal(new[] { "Coin +100", "Knight +5", "Gem +10", "Experience +120" }, loot);
            Assert.Equal("True", GameProcess.Value(log, Results + ".tapToContinueText.gameObject.activeSelf"));
            // Back on the map, the first stage plays its clear transition and the second its
            // unlock transition.
            Assert.Contains("StageController: stage 1 SD_C001S001 \"Forest Edge\" ClearTransition", log);
            Assert.Contains("StageController: stage 2 SD_C001S002 \"Goblin Trail\" UnlockTransition", log);
            Assert.Equal("1", GameProcess.Value(log, "LevelUpResultController.oldLevelLabel.text"));
            Assert.Equal("2", GameProcess.Value(log, "LevelUpResultController.newLevelLabel.text"));
            Assert.Equal("The Shield power opens at level 2.", GameProcess.Value(log, "LevelUpResultController.messageLabel.text"));
            // The stage's 10 gems and level 2's reward, a gem loot (once), in the top bar.
            Assert.Contains("[server] gems given: +1 GEM", log);
            // Gems are read twice, on the map before the battle and after the level-up screen. The
            // second reading must be the first plus 11: for example, 25 then 36.
            int[] gems = Values(log, Gems).Select(int.Parse).ToArray();
            Assert.Equal(new[] { gems[0], gems[0] + 11 }, gems);
        }

        [Fact]
        public void LoseShowsItsMessageWithTheCoffersLockedAndReturnsToTheMap()
        {
            // With no input for 120 seconds the battle is lost. A dialog then shows and is closed
            // before the lose screen is read.
            string log = Play(IntoFirstBattle, new[]
            {
                "wait 120", "tap PveDialogMessageController.Close", "wait 3",
                "get LoseController.loseMessage.activeSelf", "wait 10",
                "get LoseController.tapToContinueObj.gameObject.activeSelf", "get " + Results + ".coinsEarnedText.text",
                "get " + Results + ".lootSlots.0.coffersController.lockedObject.activeSelf",
                "tap LoseController.Clicked", "wait 10",
            });
            Assert.Contains("Displaying PVE message DLG_C001S001_05", log);
            Assert.Equal("True", GameProcess.Value(log, "LoseController.loseMessage.activeSelf"));
            Assert.Equal("True", GameProcess.Value(log, "LoseController.tapToContinueObj.gameObject.activeSelf"));
            // A defeat: 0.3 of the stage's 50 coins and its 100 coin reward; half the least hero
            // experience (10), the stage having no arena points.
            Assert.Contains("[server] /pve/end: ok (SD_C001S001 lost, 45 coins, 5 hero xp)", log);
            // (50 + 100) × 0.3 = 45 coins, and half of 10 is 5 experience, as the knight's log
            // line shows when it goes from 0 to 5.
            Assert.Equal("+45", GameProcess.Value(log, Results + ".coinsEarnedText.text"));
            Assert.Contains("H_KNIGHT OLD XP: 0 NEW XP: 5 GAINED: 5", log);
            // The first loot slot shows its coffer locked after the defeat.
            Assert.Equal("True", GameProcess.Value(log, Results + ".lootSlots.0.coffersController.lockedObject.activeSelf"));
            // The stage stays Unlocked rather than Cleared.
            Assert.Contains("StageController: stage 1 SD_C001S001 \"Forest Edge\" Unlocked", log);
        }

        [Fact]
        public void EarnedLootAndCollectRewardsPopupsListTheRewardsAndClosingUpdatesTheTopBar()
        {
            const string Shown = "EarnedLootResultsPopUpController.treasuresResultController.treasureResult";
            // This run has no start script. It taps the splash play button, then claims the daily
            // bonus, whose earned-loot popup is read, closed once to show its next entry and
            // closed again. The mailbox reward of 200 coins follows.
            string log = Play(new[]
            {
                "wait 3", "tap SplashSceneController.PlayButtonHandler", "wait 10",
                "tap DailyBonusPopupController.OnClaim", "wait 5",
                "get " + Shown + ".treasureName.text", "get " + Shown + ".treasureQuantity.text", "get " + Shown + ".treasureImage.enabled",
                "tap EarnedLootResultsPopUpController.Close", "wait 5",
                "get " + Shown + ".treasureQuantity.text", "get EarnedLootResultsPopUpController.daysInARowText.text",
                "tap EarnedLootResultsPopUpController.Close", "wait 5",
                "get CurrencyButtonGroupController.coinsText.text",
            }, MailboxReward("L_COIN", 200), new[]
            {
                "get CollectRewardSlotController.rewardTitle.text", "get CollectRewardSlotController.rewardAmount.text",
                "tap CollectRewardsPopupController.controllersItems.0.CollectRewardAction", "wait 3",
                "get CollectRewardSlotController.collectedButton.activeSelf",
                "key Escape", "wait 3", "key Escape", "wait 3",
                "get CurrencyButtonGroupController.coinsText.text",
            });
            // The quantity is read before and after the first close: +100 first, then +50.
            Assert.Equal(new[] { "+100", "+50" }, Values(log, Shown + ".treasureQuantity.text"));
            Assert.Equal("Coin", GameProcess.Value(log, Shown + ".treasureName.text"));
            Assert.Equal("True", GameProcess.Value(log, Shown + ".treasureImage.enabled"));
            Assert.Equal("1", GameProcess.Value(log, "EarnedLootResultsPopUpController.daysInARowText.text"));
            Assert.Contains("[scene] loaded CollectRewardsPopUp", log);
            Assert.Equal("Coin", GameProcess.Value(log, "CollectRewardSlotController.rewardTitle.text"));
            Assert.Equal("200", GameProcess.Value(log, "CollectRewardSlotController.rewardAmount.text"));
            Assert.Equal("True", GameProcess.Value(log, "CollectRewardSlotController.collectedButton.activeSelf"));
            // Collecting the reward dismisses its notification on the server.
            Assert.Contains("[server] /notification/dismissNotification: ok (REWARD)", log);
            string[] coins = Values(log, "CurrencyButtonGroupController.coinsText.text");
            // Coins are read once after the daily bonus and once after the two Escapes leave the
            // rewards popup. The second reading must be 200 more: for example, 350 then 550.
            Assert.Equal(2, coins.Length);
            Assert.Equal(int.Parse(coins[0]) + 200, int.Parse(coins[1]));
        }

        [Fact]
        public void ANewTowerAndANewHeroShowTheirCards()
        {
            // Stars.1 and Stars.2 are the second and third star objects, read as on and off.
            const string Stars = "WholeHeroResultController.currentRarityStarsLogic.currentRarityStars";
            // The mailbox reward here is one L_TOWER_FORT, and its popup is read and closed. Then
            // the store's hero box is bought and its results are skipped twice to reach the hero
            // card.
            string log = Play(ToWorldMap, MailboxReward("L_TOWER_FORT", 1), new[]
            {
                // A tower reward's slot highlights its collect button (tutorial TE00023): the tap
                // on the highlight collects it.
                "tap MessageLabelController.Hide true", "wait 3",
                "get TowerEarnedPopUpController.towerName.text", "get TowerEarnedPopUpController.towerType.text",
                "get TowerEarnedPopUpController.skipButton.activeSelf",
                "tap TowerEarnedPopUpController.Close", "wait 2", "key Escape", "wait 5",
                // The store's hero box: its free spin holds a hero.
                "tap WorldMapUIManager.StoreButtonLogic", "wait 5",
                "tap StoreCardsManager.storeCardsController.cardControllersList.1.OnBuyButtonClick", "wait 2",
                "tap StoreCardResultsPopUpController.OnSkipButtonTap", "tap StoreCardResultsPopUpController.OnSkipButtonTap", "wait 3",
                "get WholeHeroResultController.heroDesc.text", "get WholeHeroResultController.heroDesc.gameObject.activeSelf",
                "get HeroRewardPopup.skipButton.activeSelf", "get " + Stars + ".1.activeSelf", "get " + Stars + ".2.activeSelf",
                "tap HeroRewardPopup.Close", "wait 2",
            });
            // Tapping the highlight records the tutorial event on the server, and no exception is
            // logged during the whole run.
            Assert.Contains("[server] /tutorial/addTutorialEvent: ok (TE00023)", log);
            Assert.DoesNotContain("[Exception]", log);
            // The tower card loads as TowerPowerPopUp and names the fort and its power.
            Assert.Contains("[scene] loaded TowerPowerPopUp", log);
            Assert.Equal("Cannon Fort", GameProcess.Value(log, "TowerEarnedPopUpController.towerName.text"));
            Assert.Equal("Cannon Blast", GameProcess.Value(log, "TowerEarnedPopUpController.towerType.text"));
            Assert.Equal("True", GameProcess.Value(log, "TowerEarnedPopUpController.skipButton.activeSelf"));
            Assert.Contains("[scene] loaded HeroRewardPopup", log);
            Assert.Equal("Heals the heroes around it.", GameProcess.Value(log, "WholeHeroResultController.heroDesc.text"));
            Assert.Equal("True", GameProcess.Value(log, "WholeHeroResultController.heroDesc.gameObject.activeSelf"));
            Assert.Equal("True", GameProcess.Value(log, "HeroRewardPopup.skipButton.activeSelf"));
            // The cleric is uncommon: two stars.
            Assert.Equal("True", GameProcess.Value(log, Stars + ".1.activeSelf"));
            Assert.Equal("False", GameProcess.Value(log, Stars + ".2.activeSelf"));
            // Closing the hero popup unloads its scene.
            Assert.Contains("[scene] unloaded HeroRewardPopup", log);
        }
    }
}
