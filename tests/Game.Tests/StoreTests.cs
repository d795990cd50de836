/*
 * Each test sets up a player through Run, which writes the gem balance into a new data folder and
 * runs the world map script followed by the test's own lines. The tests then tap through the store
 * screens and check the server's lines and the [get] values. Cards, Packs and Arena are path
 * prefixes for commands into the listed store cards, currency offers and arena offers, addressed
 * by list index. Coin totals are read twice and compared as a difference, so no test depends on
 * the starting balance. Count checks how often a request reached the server.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    // The store, gacha and the currency store, opened from the world map.
    public class StoreTests
    {
        /// <summary>
        /// A path to a list. In a command it is followed by an index and a member, for example
        /// Cards + ".0.cardTitle.text" reads the first card's title.
        /// </summary>
        const string Cards = "StoreCardsManager.storeCardsController.cardControllersList";
        const string Packs = "CurrencyStoreSceneController.cachedStoreController.offersList";
        const string Arena = "StoreEpisodeContent.storeOffers";

        // Online on the world map with the daily login claimed, then the given lines.
        static string[] FromWorldMap(params string[] lines)
        {
            // The prefix waits for the splash, goes online, claims the daily bonus and closes two
            // loot popups, with a wait after each step so the next popup has loaded before it is
            // tapped. GameProcess.Script is given this prefix together with the test's lines.
            return GameProcess.Script(new[] { "wait 3", "tap SplashSceneController.PlayButtonHandler", "wait 10", "tap DailyBonusPopupController.OnClaim", "wait 3",
                "tap EarnedLootResultsPopUpController.Close", "wait 2", "tap EarnedLootResultsPopUpController.Close", "wait 2" }, lines);
        }

        // A player whose platform wallet holds these gems.
        static string Run(int gems, params string[] lines)
        {
            string data = GameProcess.NewDataFolder();
            // The platform account file is written before the run, so the wallet starts with the
            // gems given, for example "hardCurrency=50" for Run(50, ...).
            File.WriteAllText(Path.Combine(data, "lcd_account.txt"), "hardCurrency=" + gems + "\n");
            return GameProcess.RunIn(data, FromWorldMap(lines));
        }

        static int Count(string log, string text)
        {
            // Regex.Escape makes the text match literally, so the brackets in "[scene] loaded ..."
            // are not read as a character class. The count is of non-overlapping occurrences.
            return Regex.Matches(log, Regex.Escape(text)).Count;
        }

        [Fact]
        public void TheStoreListsTheOffersWithPricesTimersAndBadges()
        {
            // The gets before the first tap read the cards as first listed. The info popup is
            // opened from the second card and closed before the all-offers tap, so the two
            // currentSceneState gets come in that order.
            string log = Run(0, "tap WorldMapUIManager.StoreButtonLogic", "wait 5", "get " + Cards + ".Count",
                "get " + Cards + ".0.cardTitle.text", "get " + Cards + ".0.cardItemCost.text", "get " + Cards + ".0.cardPurchaseDetails.text",
                "get " + Cards + ".0.cardItemNewBadge.activeSelf", "get " + Cards + ".1.cardTitle.text", "get " + Cards + ".1.cardItemCost.text",
                "get " + Cards + ".2.cardTitle.text", "get " + Cards + ".2.cardItemCost.text", "get " + Cards + ".2.cardTabTextEndsIn.text",
                "get " + Cards + ".2.cardTabTextTimeCounter.text",
                // The hero chest's info popup opens on a tap of its card and closes.
                "tap " + Cards + ".1.OnStoreCardTap", "wait 1", "get StoreSceneRefactorController.currentSceneState",
                "get StoreCustomInfoPopUpController.rightButton.activeSelf", "tap StoreCustomInfoPopUpController.Close", "wait 1",
                "tap StoreSceneRefactorController.OnAllOffersButton", "get StoreSceneRefactorController.currentSceneState",
                "get StoreSceneRefactorController.offersFilterController.offersFilterPanelGameObject.activeSelf");
            Assert.Contains("[scene] loaded StoreSceneRefactor", log);
            // The level-3 paladin chest is not listed for a new player.
            Assert.Equal("3", GameProcess.Value(log, Cards + ".Count"));
            Assert.Equal("Builder's Crate", GameProcess.Value(log, Cards + ".0.cardTitle.text"));
            Assert.Equal("300", GameProcess.Value(log, Cards + ".0.cardItemCost.text"));
            Assert.Equal("3 left", GameProcess.Value(log, Cards + ".0.cardPurchaseDetails.text"));
            Assert.Equal("True", GameProcess.Value(log, Cards + ".0.cardItemNewBadge.activeSelf"));
            Assert.Equal("Hero Chest", GameProcess.Value(log, Cards + ".1.cardTitle.text"));
            Assert.Equal("FREE", GameProcess.Value(log, Cards + ".1.cardItemCost.text"));
            Assert.Equal("Starter Pack", GameProcess.Value(log, Cards + ".2.cardTitle.text"));
            Assert.Equal("100", GameProcess.Value(log, Cards + ".2.cardItemCost.text"));
            Assert.Equal("Ends in", GameProcess.Value(log, Cards + ".2.cardTabTextEndsIn.text"));
            Assert.EndsWith("days", GameProcess.Value(log, Cards + ".2.cardTabTextTimeCounter.text"));
            // The whole sequence of logged states is compared, so exactly two reads must appear,
            // in this order.
            Assert.Equal(new[] { "OFFER_INFO_POPUP", "OFFERS_FILTER" }, GameProcess.Values(log, "StoreSceneRefactorController.currentSceneState"));
            Assert.Equal("True", GameProcess.Value(log, "StoreCustomInfoPopUpController.rightButton.activeSelf"));
            Assert.Contains("[scene] unloaded StoreCustomInfoPopUp", log);
            // No error may be logged anywhere in the run, including during the world map prefix.
            Assert.DoesNotContain("[Error]", log);
            Assert.Equal("True", GameProcess.Value(log, "StoreSceneRefactorController.offersFilterController.offersFilterPanelGameObject.activeSelf"));
        }

        [Fact]
        public void AnOfferIsBoughtWithCoinsAndRefusedWhenTheyAreShort()
        {
            // Coins are read before and after the buy. The first card's cost is read again,
            // showing its next step, and a second buy tap is made on it.
            string log = Run(0, "tap WorldMapUIManager.StoreButtonLogic", "wait 5", "get CurrencyButtonGroupController.coinsText.text",
                "tap " + Cards + ".0.OnBuyButtonClick", "get PurchasePopUpController.titleText.text",
                "tap PurchasePopUpController.OnPurchaseButtonTap", "wait 3", "get StoreCardResultsPopUpController.sortedGachaContentIds",
                "get CurrencyButtonGroupController.coinsText.text", "tap StoreCardResultsPopUpController.OnClaimButtonTap",
                "get " + Cards + ".0.cardItemCost.text", "tap " + Cards + ".0.OnBuyButtonClick", "get GemConfirmPopUpController.titleText.text");
            // coins[0] is the bar before the purchase and coins[1] the bar after it, each parsed
            // as an integer.
            int[] coins = GameProcess.Values(log, "CurrencyButtonGroupController.coinsText.text").Select(int.Parse).ToArray();
            Assert.Equal("Buy Builder's Crate?", GameProcess.Value(log, "PurchasePopUpController.titleText.text"));
            Assert.Contains("[server] /store/buyOffer: ok (OFFER_MATERIALS STEP_MATERIALS_1 for 300 COIN: GC_WOOD_10, GC_IRON_5)", log);
            Assert.Equal("[GC_WOOD_10, GC_IRON_5]", GameProcess.Value(log, "StoreCardResultsPopUpController.sortedGachaContentIds"));
            // The drop must equal the 300 the server charged. For example, 650 before must become
            // 350 after.
            Assert.Equal(coins[0] - 300, coins[1]);
            // The next step costs 450, more than is left: the refusal shows and nothing is sent.
            Assert.Equal("450", GameProcess.Value(log, Cards + ".0.cardItemCost.text"));
            Assert.Equal("Not enough Coins", GameProcess.Value(log, "GemConfirmPopUpController.titleText.text"));
            // Only the first buy reached the server. The refused tap sent no request.
            Assert.Equal(1, Count(log, "/store/buyOffer"));
        }

        [Fact]
        public void TheChestsFreeSpinStartsItsTimerAndThePaidPullShowsItsPrizes()
        {
            // With 50 gems, the hero chest's first buy tap is the free spin. Its results are
            // skipped twice and the hero reward popup is closed before the card's timer and price
            // are read. Then the paid pull is bought.
            string log = Run(50, "tap WorldMapUIManager.StoreButtonLogic", "wait 5", "tap " + Cards + ".1.OnBuyButtonClick", "wait 2",
                "get StoreCardResultsPopUpController.sortedGachaContentIds", "tap StoreCardResultsPopUpController.OnSkipButtonTap",
                "tap StoreCardResultsPopUpController.OnSkipButtonTap", "wait 2", "tap HeroRewardPopup.Close",
                "get " + Cards + ".1.cardTabTextEndsIn.text", "get " + Cards + ".1.cardTabTextTimeCounter.text", "get " + Cards + ".1.cardItemCost.text",
                "tap " + Cards + ".1.OnBuyButtonClick", "get PurchasePopUpController.contentText.text", "tap PurchasePopUpController.OnPurchaseButtonTap",
                "wait 2", "get CurrencyButtonGroupController.gemsText.text");
            Assert.Matches(@"/store/buyOffer: ok \(OFFER_HERO_BOX STEP_HERO_BOX for free spin: GC_\w+, GC_\w+, GC_\w+\)", log);
            // The sorted ids are logged comma-separated, so three parts mean three prizes,
            // matching the three GC_ ids in the server line.
            Assert.Equal(3, GameProcess.Value(log, "StoreCardResultsPopUpController.sortedGachaContentIds").Split(',').Length);
            Assert.Equal("Free in", GameProcess.Value(log, Cards + ".1.cardTabTextEndsIn.text"));
            // The timer started at the spin a moment earlier, so it reads just under 24 hours. The
            // 23:59: prefix holds as long as the read comes within a minute of the spin.
            Assert.StartsWith("23:59:", GameProcess.Value(log, Cards + ".1.cardTabTextTimeCounter.text"));
            Assert.Equal("10", GameProcess.Value(log, Cards + ".1.cardItemCost.text"));
            Assert.Equal("This costs 10 GEM.", GameProcess.Value(log, "PurchasePopUpController.contentText.text"));
            Assert.Matches(@"/store/buyOffer: ok \(OFFER_HERO_BOX STEP_HERO_BOX for 10 GEM: GC_\w+, GC_\w+, GC_\w+\)", log);
            // The platform wallet is charged and the top bar shows what is left.
            Assert.Equal("40", GameProcess.Value(log, "CurrencyButtonGroupController.gemsText.text"));
            // One results popup opened for each pull, free and paid.
            Assert.Equal(2, Count(log, "[scene] loaded StoreCardResultsPopUp"));
        }

        [Fact]
        public void TheDebugScreenPullsFromTheFreeGachaBox()
        {
            // The box holds 100 coins and 10 wood; two pulls empty it, and the map shows the coins.
            string log = Run(0, "get CurrencyButtonGroupController.coinsText.text", "tap WorldMapUIManager.DebugButtonOnClick", "wait 3",
                "tap DebugSceneController.FreeGachaPullBox", "get DebugSceneController.resultText.text", "tap DebugSceneController.FreeGachaPullBox",
                "tap DebugSceneController.BackToWorldMap", "wait 8", "get CurrencyButtonGroupController.coinsText.text");
            // The reward id ends in a single digit that may vary, so only the GBC_NORMAL_ part is
            // fixed.
            Assert.Matches(@"\[server\] /store/freeGachaBoxPull: ok \(GBC_NORMAL_\d\)", log);
            Assert.StartsWith("DebugScene.GetLastEarnedGacha().rewardId: GBC_NORMAL_", GameProcess.Value(log, "DebugSceneController.resultText.text"));
            int[] coins = GameProcess.Values(log, "CurrencyButtonGroupController.coinsText.text").Select(int.Parse).ToArray();
            // Back on the map the bar is 100 higher than before the debug visit, for example 650
            // then 750.
            Assert.Equal(coins[0] + 100, coins[1]);
        }

        [Fact]
        public void TheTokenStoreAndTheCoinTicketAndHeartPacksBuyAndUpdateTheProfile()
        {
            // One script. It buys the first arena item, then taps it again to reach the restock,
            // then buys the first coin, ticket and heart pack. The currency button's argument
            // picks the store: 1 coins, 2 tickets and 3 hearts, each bought through the gem
            // confirm popup.
            string log = Run(50, "tap WorldMapUIManager.TokenStoreButtonLogic", "wait 6",
                "tap " + Arena + ".0.StoreOfferButtonLogic", "tap PurchasePopUpController.OnPurchaseButtonTap", "wait 1",
                "tap EarnedLootResultsPopUpController.Close", "wait 1", "get StoreEpisodeContent.arenaTokensUserAmount.text",
                "tap " + Arena + ".0.StoreOfferButtonLogic", "get PurchasePopUpController.titleText.text", "tap PurchasePopUpController.OnPurchaseButtonTap",
                "get " + Arena + ".0.buyButtonObject.activeSelf", "get CurrencyButtonGroupController.coinsText.text",
                "tap CurrencyButtonGroupController.CurrencyButtonLogic 1", "tap " + Packs + ".0.BuyCurrencyOffer", "get GemConfirmPopUpController.contentText.text",
                "tap GemConfirmPopUpController.ConfirmButtonLogic", "wait 1", "get CurrencyButtonGroupController.coinsText.text",
                "tap EarnedLootResultsPopUpController.Close", "wait 1", "tap CurrencyButtonGroupController.CurrencyButtonLogic 2", "tap " + Packs + ".0.BuyCurrencyOffer",
                "tap GemConfirmPopUpController.ConfirmButtonLogic", "wait 1", "get CurrencyButtonGroupController.ticketText.text",
                "tap EarnedLootResultsPopUpController.Close", "wait 1", "tap CurrencyButtonGroupController.CurrencyButtonLogic 3", "tap " + Packs + ".0.BuyCurrencyOffer",
                "tap GemConfirmPopUpController.ConfirmButtonLogic", "wait 1", "get CurrencyButtonGroupController.heartText.text");
            Assert.Contains("[server] /store/arenaStoreItemBuy: ok (AS_WOOD bought)", log);
            // The arena token count is read after the first buy and before the restock.
            Assert.Equal("30", GameProcess.Value(log, "StoreEpisodeContent.arenaTokensUserAmount.text"));
            // Sold out for the day: the item is restocked for gems and can be bought again.
            Assert.Equal("Restock", GameProcess.Value(log, "PurchasePopUpController.titleText.text"));
            Assert.Contains("[server] /store/arenaStoreItemReset: ok (AS_WOOD restocked)", log);
            Assert.Equal("True", GameProcess.Value(log, Arena + ".0.buyButtonObject.activeSelf"));
            // The coin pack costs 10 of the 50 gems Run wrote into the wallet.
            Assert.Equal("Spend 10 Gems for 500 Coins?", GameProcess.Value(log, "GemConfirmPopUpController.contentText.text"));
            Assert.Contains("[server] /store/coinStoreItemBuy: ok (COINS_S: +500 COIN)", log);
            int[] coins = GameProcess.Values(log, "CurrencyButtonGroupController.coinsText.text").Select(int.Parse).ToArray();
            // The +500 in the server line has to show on the bar as the same difference.
            Assert.Equal(coins[0] + 500, coins[1]);
            Assert.Contains("[server] /store/ticketStoreItemBuy: ok (TICKETS_S: +5 TICKET)", log);
            // The ticket and heart texts show two numbers. After each pack the first one is above
            // the second.
            Assert.Equal("10 / 5", GameProcess.Value(log, "CurrencyButtonGroupController.ticketText.text"));
            Assert.Contains("[server] /store/heartStoreItemBuy: ok (HEARTS_S: +5 HEART)", log);
            Assert.Equal("15 / 10", GameProcess.Value(log, "CurrencyButtonGroupController.heartText.text"));
        }

        [Fact]
        public void GemBundlesComeFromThePlatformAndItsBillingAnswersUnpaid()
        {
            // Button 0 opens the gem bundles. The script reads the first pack's price and amount
            // and the sixth's buy button, then buys the second, which the log calls gems_tier2.
            string log = Run(0, "tap WorldMapUIManager.StoreButtonLogic", "wait 5", "tap CurrencyButtonGroupController.CurrencyButtonLogic 0",
                "get " + Packs + ".0.offerPriceText.text", "get " + Packs + ".0.offerAmountText.text", "get " + Packs + ".5.offerBuyButton.enabled",
                "tap " + Packs + ".1.BuyCurrencyOffer", "get InfoTestPopupController.title.text", "get CurrencyButtonGroupController.gemsText.text");
            Assert.Equal("$0.99", GameProcess.Value(log, Packs + ".0.offerPriceText.text"));
            Assert.Equal("100", GameProcess.Value(log, Packs + ".0.offerAmountText.text"));
            // The sixth pack of the data is not active.
            Assert.Equal("False", GameProcess.Value(log, Packs + ".5.offerBuyButton.enabled"));
            // The platform's bank fails the purchase, an Error popup shows, and the gems stay at
            // the 0 that Run(0, ...) wrote.
            Assert.Contains("LCD.Bank: purchase of gems_tier2 failed", log);
            Assert.Equal("Error", GameProcess.Value(log, "InfoTestPopupController.title.text"));
            Assert.Equal("0", GameProcess.Value(log, "CurrencyButtonGroupController.gemsText.text"));
        }
    }
}
