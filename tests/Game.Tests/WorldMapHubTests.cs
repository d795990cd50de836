// The world map hub and its panels: the top bar and badges, the hub's navigation, the
// mailbox and promo banners, the daily bonus, settings, the player profile, the rate-us popup and
// the debug screen, each run from the start as a player does.
using System;
using System.IO;
using Xunit;
using static Game.Tests.GameProcess;

namespace Game.Tests
{
    /// <summary>
    /// Each test builds one list of steps, runs the game once with it, and then asserts only on the
    /// text log that run returns. The class declares no fields, so no test hands state to another
    /// through it. Reads come back as "[get] name = value" lines, which is why some checks match a
    /// whole line with Contains and others go through Value.
    /// </summary>
    public class WorldMapHubTests
    {
        /// <summary>
        /// Nothing but reads follows the hint-dismissed start, so every value checked here is the
        /// map's state as first shown, before any tap.
        /// </summary>
        [Fact]
        public void TheWorldMapShowsTheTopBarTheArenaAndMissionButtonsAndTheBadges()
        {
            string log = Play(ToWorldMapHintDismissed, new[]
            {
                "get CurrencyButtonGroupController.coinsText.text", "get CurrencyButtonGroupController.gemsText.text",
                "get CurrencyButtonGroupController.ticketText.text", "get CurrencyButtonGroupController.heartText.text",
                "get CurrencyButtonGroupController.nukesText.text", "get TopBarController.userLevelText.text",
                "get TopBarController.userArenaPlaceText.text", "get CurrencyButtonGroupController.currencyButtons.2.gameObject.activeSelf",
                "get CurrencyButtonGroupController.currencyButtons.3.gameObject.activeSelf",
                "get WorldMapSceneController.seasonChunk.stadiumController.activeSeasonElements.activeSelf",
                "get WorldMapSceneController.seasonChunk.seasonStagePill.stageId",
                "get WorldMapSceneController.seasonChunk.missionsButtonController.isReadyToInteract",
                "get WorldMapUIManager.deckSlotsIsHiredList",
                "get WorldMapUIManager.mailboxBarController.promoNBController.isActive",
                "get WorldMapUIManager.mailboxBarController.promoBannerNotificationIconController.gameObject.activeSelf",
                "get WorldMapUIManager.mailboxBarController.rewardsNBController.isActive",
                "get WorldMapUIManager.playerTaskNotification.activeSelf",
                "get PlayerTaskWorldButtonController.gameObject.activeSelf",
            });
            Assert.Contains("[scene] loaded WorldMapUIScene", log);
            // 500 to start, 100 of the day's bonus and 50 for the first login in a row.
            Assert.Equal("650", Value(log, "CurrencyButtonGroupController.coinsText.text"));
            Assert.Equal("0", Value(log, "CurrencyButtonGroupController.gemsText.text"));
            Assert.Equal("5 / 5", Value(log, "CurrencyButtonGroupController.ticketText.text"));
            Assert.Equal("10 / 10", Value(log, "CurrencyButtonGroupController.heartText.text"));
            Assert.Equal("3", Value(log, "CurrencyButtonGroupController.nukesText.text"));
            Assert.Equal("1", Value(log, "TopBarController.userLevelText.text"));
            // The arena place of 3 is the same rank the profile shows in the profile test below.
            Assert.Equal("3", Value(log, "TopBarController.userArenaPlaceText.text"));
            // The arena's bar: tickets shown, hearts (the missions') hidden.
            Assert.Equal("True", Value(log, "CurrencyButtonGroupController.currencyButtons.2.gameObject.activeSelf"));
            Assert.Equal("False", Value(log, "CurrencyButtonGroupController.currencyButtons.3.gameObject.activeSelf"));
            // The season is live: the stadium (the arena stage) and the missions portal (the chapter).
            Assert.Equal("True", Value(log, "WorldMapSceneController.seasonChunk.stadiumController.activeSeasonElements.activeSelf"));
            Assert.Equal("SEASON_2026_1", Value(log, "WorldMapSceneController.seasonChunk.seasonStagePill.stageId"));
            Assert.Equal("True", Value(log, "WorldMapSceneController.seasonChunk.missionsButtonController.isReadyToInteract"));
            // The five deck slots are read in order: the first three are hired and the last two
            // are not.
            Assert.Equal("[True, True, True, False, False]", Value(log, "WorldMapUIManager.deckSlotsIsHiredList"));
            // The active promo banner waits in the mailbox with its badge; no reward, no task done.
            Assert.Equal("True", Value(log, "WorldMapUIManager.mailboxBarController.promoNBController.isActive"));
            Assert.Equal("True", Value(log, "WorldMapUIManager.mailboxBarController.promoBannerNotificationIconController.gameObject.activeSelf"));
            Assert.Equal("False", Value(log, "WorldMapUIManager.mailboxBarController.rewardsNBController.isActive"));
            Assert.Equal("False", Value(log, "WorldMapUIManager.playerTaskNotification.activeSelf"));
            // The player-task button stays visible even though its badge is off.
            Assert.Equal("True", Value(log, "PlayerTaskWorldButtonController.gameObject.activeSelf"));
        }

        [Fact]
        public void TheHubButtonsOpenTheirScenesAndBackComesHome()
        {
            // The scene loads and reads in the log are checked below as an ordered sequence, so
            // the order of taps and Escapes in this script is the order the assertions expect.
            string log = Play(ToWorldMapHintDismissed, new[]
            {
                // Back closes the collection's popup; closing it shows the stadium's hint, which the
                // next back dismisses; the third slides the deck back.
                "tap WorldMapUIManager.ActivateCollectionTransition", "wait 3", "key Escape", "wait 2",
                "key Escape", "wait 1", "key Escape", "wait 2", "get WorldMapUIManager.collectionState",
                "tap TopBarController.OpenLeaderboard", "wait 2", "get WorldMapUIManager.leaderboardController.leaderboardState",
                "key Escape", "wait 2", "get WorldMapUIManager.leaderboardController.leaderboardState",
                "tap WorldMapUIManager.QuestButtonLogic", "wait 5", "key Escape", "wait 5",
                "tap WorldMapUIManager.StoreButtonLogic", "wait 5", "key Escape", "wait 5",
                // The token store opens with its card expanded: the first back only collapses it.
                "tap WorldMapUIManager.TokenStoreButtonLogic", "wait 5", "key Escape", "wait 3",
                "get SceneTransitionManager.currentScene", "key Escape", "wait 5",
                // The map's missions portal; the first chapter's comic comes first, and back closes the
                // first stage's tutorial before it leaves the map.
                "tap WorldMapSceneController.seasonChunk.missionsButtonController.OnMissionsButtonTap", "wait 5",
                "key Escape", "wait 5", "key Escape", "wait 2", "key Escape", "wait 5",
                "get SceneTransitionManager.currentScene",
            });
            // at marks where the next search starts, so each expected entry must come after the
            // previous entry's match. The entries need not be adjacent, and other log lines may
            // sit between them.
            int at = 0;
            foreach (string step in new[]
            {
                "[scene] loaded CollectionScene", "[get] WorldMapUIManager.collectionState = NORMAL",
                "[get] WorldMapUIManager.leaderboardController.leaderboardState = EXPANDED",
                "[get] WorldMapUIManager.leaderboardController.leaderboardState = CLOSED",
                "[scene] loaded PlayerTaskScene", "[scene] loaded WorldMapScene",
                "[scene] loaded StoreSceneRefactor", "[scene] loaded WorldMapScene",
                "[scene] loaded StoreScene", "[get] SceneTransitionManager.currentScene = StoreScene",
                "[scene] loaded WorldMapScene",
                "[scene] loaded ComicScene", "[scene] loaded MissionMapScene", "[scene] loaded WorldMapScene",
                "[get] SceneTransitionManager.currentScene = WorldMapScene",
            })
            {
                // Ordinal comparison matches the log text character by character, with no culture
                // rules.
                int found = log.IndexOf(step, at, StringComparison.Ordinal);
                // On a miss the message gives the offset reached and the missing step, followed by
                // the whole log.
                Assert.True(found >= 0, "missing after " + at + ": " + step + "\n" + log);
                // Moving past the end of each match stops one log line from satisfying two
                // entries. WorldMapScene is expected to load four times, so four separate loads
                // must appear. "[scene] loaded StoreScene" is also a prefix of the
                // StoreSceneRefactor line, and only the advancing offset, with a WorldMapScene
                // load required in between, keeps the refactored store's line from counting as the
                // token store's.
                at = found + step.Length;
            }
        }

        [Fact]
        public void ThePromoBannerOpensFromTheMailboxAndIsSentAsSeen()
        {
            // The notifications list is read once before the banner opens and once after it
            // closes, so the log shows it go from one entry to empty.
            string log = Play(ToWorldMapHintDismissed, new[]
            {
                "get UserProfileManager.instance.userProfile.notifications.promoNotifications",
                "tap MailboxBarController.OnPromoButtonClick", "wait 3", "key Escape", "wait 3",
                "get UserProfileManager.instance.userProfile.notifications.promoNotifications",
                "get WorldMapUIManager.mailboxBarController.promoNBController.isActive",
                "get WorldMapUIManager.mailboxBarController.promoBannerNotificationIconController.gameObject.activeSelf",
                "get WorldMapUIManager.mailboxBarController.mailboxBarCanvasGroup.alpha",
            });
            // This is the earlier of the two reads of the list; the later, emptied one is matched
            // by its full log line below.
            Assert.Equal("[PROMO_HERO_BOX]", Value(log, "UserProfileManager.instance.userProfile.notifications.promoNotifications"));
            Assert.Contains("[scene] loaded PromoBannerPopUp", log);
            // The server line names the same banner id that the first read listed.
            Assert.Contains("[server] /notification/addSeenBanners: ok (PROMO_HERO_BOX)", log);
            Assert.Contains("[scene] unloaded PromoBannerPopUp", log);
            // No log line carries this NetworkQueue text, so the seen-banner request leaves no
            // callback message behind.
            Assert.DoesNotContain("NetworkQueue: callback of POST", log);
            Assert.Contains("[get] UserProfileManager.instance.userProfile.notifications.promoNotifications = []", log);
            // The promo mailbox and its badge go, and the mailbox bar shows again.
            Assert.Equal("False", Value(log, "WorldMapUIManager.mailboxBarController.promoNBController.isActive"));
            Assert.Equal("False", Value(log, "WorldMapUIManager.mailboxBarController.promoBannerNotificationIconController.gameObject.activeSelf"));
            // An alpha of 1 is fully opaque in a Unity CanvasGroup, so the whole bar is visible
            // again.
            Assert.Equal("1", Value(log, "WorldMapUIManager.mailboxBarController.mailboxBarCanvasGroup.alpha"));
        }

        [Fact]
        public void TheFirstSessionOfTheDayShowsTheDailyBonusAndClaimingItShowsItsLoot()
        {
            // Starting from Online rather than the hint-dismissed start, the daily popup is what
            // the first steps read and tap. Two Close taps follow the claim, and the
            // daysInARowText read sits between them, so it is taken from the results popup still
            // open after the first close.
            string log = Play(Online, new[]
            {
                "get DailyBonusPopupController.dailyRewardDM.id", "get DailyBonusPopupController.dailyObjectContainer.transform.childCount",
                "tap DailyBonusPopupController.OnClaim", "wait 2", "tap EarnedLootResultsPopUpController.Close", "wait 2",
                "get EarnedLootResultsPopUpController.daysInARowText.text", "tap EarnedLootResultsPopUpController.Close", "wait 2",
                "get PopupManager.TotalPopupCount", "get DailyLoginManager.instance.lastDailyInfo.rewardAmount",
                "get CurrencyButtonGroupController.coinsText.text",
            });
            // The server reports day 1 and one login in a row, granting DR_COINS_100 and CLB_1.
            // The checks below find both ids again, in the popup and in the logged JSON.
            Assert.Contains("[server] /user/dailyLogin: ok (day 1, 1 in a row: DR_COINS_100, CLB_1)", log);
            Assert.Contains("[scene] loaded DailyLoginPopup", log);
            // Every day's reward shows, the hero cards' with their rarity stars.
            Assert.DoesNotContain("[Exception]", log);
            Assert.Equal("DR_COINS_100", Value(log, "DailyBonusPopupController.dailyRewardDM.id"));
            Assert.Equal("28", Value(log, "DailyBonusPopupController.dailyObjectContainer.transform.childCount"));
            Assert.Contains("\"dailyRewardId\":\"DR_COINS_100\",\"day\":\"1\"", log);
            Assert.Contains("[scene] unloaded DailyLoginPopup", log);
            Assert.Contains("TreasureObjectResultController:DisplayNext:ConfigureElement, lootId: COIN", log);
            Assert.Contains("\"id\":\"CLB_1\",\"loginsInARow\":\"1\"", log);
            // The "1" agrees with the loginsInARow of 1 in the logged JSON and with "1 in a row"
            // in the server line.
            Assert.Equal("1", Value(log, "EarnedLootResultsPopUpController.daysInARowText.text"));
            // Both results popups are closed and no popup stays open.
            Assert.Equal("0", Value(log, "PopupManager.TotalPopupCount"));
            Assert.Equal("1", Value(log, "DailyLoginManager.instance.lastDailyInfo.rewardAmount"));
            // This is the same 650 the hub test reads at its start, where the comment counts 500,
            // 100 and 50.
            Assert.Equal("650", Value(log, "CurrencyButtonGroupController.coinsText.text"));
        }

        [Fact]
        public void SettingsTurnMusicAndSoundsOffStoreThemAndCallSupportAndTheAccountLink()
        {
            // The run writes into its own new data folder, so after it ends the test can open the
            // stored preferences file there. Play is used in the tests that read no file.
            string data = GameProcess.NewDataFolder();
            string log = RunIn(data, Script(ToWorldMapHintDismissed, new[]
            {
                "tap PlayerProfileController.HandleClick", "wait 2", "tap PlayerProfileController.OnSettingsButtonTap", "wait 2",
                "get PlayerInfoController.playerName.text", "get PlayerInfoController.datamodelVersion.text",
                "get SettingsPopUpController.gameCenterContainer.activeSelf",
                "tap MusicSettingsController.OnToggleTap", "tap SFXSettingsController.OnToggleTap",
                "get AudioManager.instance._musicSource.isPlaying",
                "tap SettingsPopUpController.OnSupportButtonTap", "wait 1",
                "tap SettingsPopUpController.OnLinkAccountButton", "wait 1",
                "get SettingsPopUpController.loadingIconGameObject.activeSelf", "get PopupManager.TotalPopupCount",
                "key Escape", "wait 2", "tap PlayerProfileController.OnSettingsButtonTap", "wait 2",
                "get MusicSettingsController.isToggleOn", "get SFXSettingsController.isToggleOn",
            }));
            Assert.Contains("[scene] loaded SettingsPopUp", log);
            // Hero is also the name the profile test reads before its sign-in.
            Assert.Equal("Hero", Value(log, "PlayerInfoController.playerName.text"));
            Assert.Equal("1", Value(log, "PlayerInfoController.datamodelVersion.text"));
            // This build has no Game Center: its button stays hidden.
            Assert.Equal("False", Value(log, "SettingsPopUpController.gameCenterContainer.activeSelf"));
            // The music toggle was tapped once before this read, and the source is no longer
            // playing.
            Assert.Equal("False", Value(log, "AudioManager.instance._musicSource.isPlaying"));
            // The support tap is visible only as the URL the game asks to open.
            Assert.Contains("[OpenURL] https://support.example.com/towerheroes", log);
            // The signed-in account links at once: no error popup, the loading icon off again.
            Assert.Equal("False", Value(log, "SettingsPopUpController.loadingIconGameObject.activeSelf"));
            // The count of 1 is the settings popup itself, still open: the account link put no
            // popup on top of it.
            Assert.Equal("1", Value(log, "PopupManager.TotalPopupCount"));
            Assert.Contains("[scene] unloaded SettingsPopUp", log);
            // Both toggles are read after Escape closed settings and the button opened them again,
            // so the off state outlives the popup.
            Assert.Equal("False", Value(log, "MusicSettingsController.isToggleOn"));
            Assert.Equal("False", Value(log, "SFXSettingsController.isToggleOn"));
            // The preferences file in the run's data folder holds both toggles as key=value text.
            string stored = File.ReadAllText(Path.Combine(data, "kvs_PREFERENCES.txt"));
            Assert.Contains("MusicAllowed=False", stored);
            Assert.Contains("SFXAllowed=False", stored);
        }

        [Fact]
        public void TheProfileShowsThePlayerAndFacebookSignsInAndSyncs()
        {
            // Sign-in leads back to the splash scene, so the steps tap its play button and wait
            // before reopening the profile for the synced values.
            string log = Play(ToWorldMapHintDismissed, new[]
            {
                "tap PlayerProfileController.HandleClick", "wait 2", "get PlayerProfileController.status",
                "get PlayerProfileController.playerName.text", "get PlayerProfileController.playerLevel.text",
                "get PlayerProfileController.playerLeague.text", "get PlayerProfileController.totalArenaPointsQuantityText.text",
                "get PlayerProfileController.currentPlayerRankQuantityText.text", "get PlayerProfileController.facebookButtonText.text",
                "tap PlayerProfileController.FacebookClickHandler", "wait 5", "tap InfoTestPopupController.OnRightButton", "wait 3",
                "tap SplashSceneController.PlayButtonHandler", "wait 10",
                "tap PlayerProfileController.HandleClick", "wait 2", "get PlayerProfileController.playerName.text",
                "get PlayerProfileController.facebookButtonGO.activeSelf", "get PlayerProfileController.playerPic.overrideSprite",
                "get TopBarController.userAvatarImage.overrideSprite",
            });
            Assert.Equal("SHOWN", Value(log, "PlayerProfileController.status"));
            // The name is read twice, before and after sign-in, so each reading is matched by its
            // full log line instead of through Value.
            Assert.Contains("[get] PlayerProfileController.playerName.text = Hero", log);
            Assert.Equal("1", Value(log, "PlayerProfileController.playerLevel.text"));
            // Bronze goes with 0 arena points; the debug test shows Silver after 350 are added.
            Assert.Equal("Bronze League", Value(log, "PlayerProfileController.playerLeague.text"));
            Assert.Equal("0", Value(log, "PlayerProfileController.totalArenaPointsQuantityText.text"));
            Assert.Equal("3", Value(log, "PlayerProfileController.currentPlayerRankQuantityText.text"));
            // The button offers to connect while no account is linked. After sign-in it is hidden
            // rather than relabelled.
            Assert.Equal("Connect", Value(log, "PlayerProfileController.facebookButtonText.text"));
            Assert.Contains("FB.Login: logged in as local test user", log);
            Assert.Contains("with Facebook, session s2", log);
            // Synced with Facebook: its name and picture, and no button to connect.
            Assert.Contains("[get] PlayerProfileController.playerName.text = Local Tester", log);
            Assert.Equal("False", Value(log, "PlayerProfileController.facebookButtonGO.activeSelf"));
            // Comparing against the text "null" checks that a sprite was set, both on the profile
            // picture and on the top bar's avatar.
            Assert.NotEqual("null", Value(log, "PlayerProfileController.playerPic.overrideSprite"));
            Assert.NotEqual("null", Value(log, "TopBarController.userAvatarImage.overrideSprite"));
        }

        [Fact]
        public void TheRateUsPopupComesAtItsLevelAndTheAnswerIsStored()
        {
            string data = GameProcess.NewDataFolder();
            // Two AddPlayerLevel taps take the player from level 1 to 3, the level the server line
            // below reports.
            string log = RunIn(data, Script(ToWorldMapHintDismissed, new[]
            {
                "tap WorldMapUIManager.DebugButtonOnClick", "wait 3",
                "tap DebugSceneController.AddPlayerLevel", "tap DebugSceneController.AddPlayerLevel",
                "tap DebugSceneController.BackToWorldMap", "wait 5",
                // The profile closed with a level-up to show: its popup, then at level 3 the rate-us.
                "tap PlayerProfileController.HandleClick", "wait 2", "tap PlayerProfileController.HandleClick", "wait 2",
                "tap EarnedLootResultsPopUpController.Close", "wait 2",
                "tap RateUsSceneController.RateButtonLogic", "wait 1", "get PopupManager.TotalPopupCount",
            }));
            Assert.Contains("[server] /Debug/playerLevelUp: ok (level 3)", log);
            Assert.Contains("[scene] loaded RateUsPopUp", log);
            // The rate button asks to open this market URL for the game's store page.
            Assert.Contains("[OpenURL] market://details?id=com.example.towerheroes", log);
            Assert.Contains("[scene] unloaded RateUsPopUp", log);
            // No popup remains after the rate tap.
            Assert.Equal("0", Value(log, "PopupManager.TotalPopupCount"));
            // The answer is stored in the run's own preferences file under the key RateUsDenied,
            // with the value True.
            Assert.Contains("RateUsDenied=True", File.ReadAllText(Path.Combine(data, "kvs_PREFERENCES.txt")));
        }

        [Fact]
        public void TheDebugButtonsCallTheirEndpointsAndTheProfileShowsTheChanges()
        {
            // Each amount is typed into its input before its add button is tapped, and the server
            // lines below echo those amounts. Traced: coins 650 + 1000 = 1650, nukes 3 + 2 = 5,
            // level 1 + 1 = 2.
            string log = Play(ToWorldMapHintDismissed, new[]
            {
                "tap WorldMapUIManager.DebugButtonOnClick", "wait 3",
                "tap DebugSceneController.coinsAmountInput.set_text 1000", "tap DebugSceneController.AddCoins",
                "tap DebugSceneController.tokensAmountInput.set_text 40", "tap DebugSceneController.AddTokens",
                "tap DebugSceneController.nukesAmountInput.set_text 2", "tap DebugSceneController.AddNukes",
                "tap DebugSceneController.arenaPointsAmountInput.set_text 350", "tap DebugSceneController.AddArenaPoints",
                "tap DebugSceneController.AddPlayerLevel", "get DebugSceneController.resultText.text",
                "tap DebugSceneController.AddXpItems", "tap DebugSceneController.GiveAllHeroes",
                "tap DebugSceneController.UnlockPveProgress",
                "get UserProfileManager.instance.userProfile.xpItems", "get UserProfileManager.instance.userProfile.progressCompleted.Count",
                "tap DebugSceneController.BackToWorldMap", "wait 5",
                "get CurrencyButtonGroupController.coinsText.text", "get CurrencyButtonGroupController.nukesText.text",
                "get TopBarController.userLevelText.text", "get WorldMapUIManager.deckSlotsIsHiredList",
                "tap PlayerProfileController.HandleClick", "wait 2",
                "get PlayerProfileController.totalArenaPointsQuantityText.text", "get PlayerProfileController.playerLeague.text",
                "tap PlayerProfileController.HandleClick", "wait 2",
                "tap EarnedLootResultsPopUpController.Close", "wait 2",
                "tap WorldMapUIManager.DebugButtonOnClick", "wait 3", "tap DebugSceneController.ResetAccount", "wait 3",
                "tap SplashSceneController.PlayButtonHandler", "wait 10",
                "get CurrencyButtonGroupController.coinsText.text", "get TopBarController.userLevelText.text",
            });
            Assert.Contains("[server] /Debug/addCurrency: ok (1000 COIN)", log);
            Assert.Contains("[server] /Debug/addCurrency: ok (40 TOKEN)", log);
            Assert.Contains("[server] /Debug/addCurrency: ok (2 NUKE)", log);
            Assert.Contains("[server] /Debug/giveAP: ok (350 arena points)", log);
            // Only one level-up has run at this point, so the result text names level 2.
            Assert.Equal("Player Level Up!!. New Level: 2", Value(log, "DebugSceneController.resultText.text"));
            Assert.Contains("[server] /Debug/giveAllXpItems: ok", log);
            Assert.Contains("[server] /Debug/giveAllHeroes: ok (3 heroes)", log);
            Assert.Contains("[server] /Debug/unlockProgress: ok (6 stages cleared)", log);
            // Each of the two XP item kinds ends at 10.
            Assert.Equal("[[XP_SMALL, 10], [XP_BIG, 10]]", Value(log, "UserProfileManager.instance.userProfile.xpItems"));
            // The count of 6 matches the six stages the unlock call reports.
            Assert.Equal("6", Value(log, "UserProfileManager.instance.userProfile.progressCompleted.Count"));
            // Coins are read twice in this run, before and after the reset, so each reading is
            // matched by its full line: 650 plus the 1000 added gives 1650.
            Assert.Contains("[get] CurrencyButtonGroupController.coinsText.text = 1650", log);
            // 3 nukes at the start plus the 2 added gives 5. The 40 tokens are checked only
            // through their server line.
            Assert.Equal("5", Value(log, "CurrencyButtonGroupController.nukesText.text"));
            Assert.Contains("[get] TopBarController.userLevelText.text = 2", log);
            Assert.Equal("350", Value(log, "PlayerProfileController.totalArenaPointsQuantityText.text"));
            // Arena points go from 0 to 350, and the league label moves from Bronze to Silver with
            // them.
            Assert.Equal("Silver League", Value(log, "PlayerProfileController.playerLeague.text"));
            // Reset: a new player again, back at the start's amounts and level.
            Assert.Contains("[server] /Debug/resetAccount: ok (new player)", log);
            // 500 is the first term of the hub test's 650, without the 100 and 50 counted there.
            Assert.Contains("[get] CurrencyButtonGroupController.coinsText.text = 500", log);
            Assert.Contains("[get] TopBarController.userLevelText.text = 1", log);
        }

        [Fact]
        public void AMailboxRewardLeftUncollectedIsNotGiven()
        {
            // The leaderboard's answer brings the reward to the mailbox; once its popup is open, the
            // first back dismisses the mailbox hint, the second closes the popup with nothing collected.
            string log = Play(ToWorldMapHintDismissed, new[] { "server reward L_COIN 200", "get CurrencyButtonGroupController.coinsText.text" },
                OpenMailboxRewards, new[]
            {
                "key Escape", "wait 2", "key Escape", "wait 3",
                "get CurrencyButtonGroupController.coinsText.text",
                "get UserProfileManager.instance.userProfile.notifications.rewardNotification.Length",
            });
            // Closing the popup sends a dismiss for the reward notification.
            Assert.Contains("[server] /notification/dismissNotification: ok (REWARD)", log);
            // Values returns every coin reading in log order, not just one.
            string[] coins = Values(log, "CurrencyButtonGroupController.coinsText.text");
            // There are exactly two readings: the one before the mailbox opens and the one after
            // it closes.
            Assert.Equal(2, coins.Length);
            // Equal readings mean the 200 coins in the reward were not added.
            Assert.Equal(coins[0], coins[1]);
            // One reward notification is still held in the profile after the dismiss.
            Assert.Equal("1", Value(log, "UserProfileManager.instance.userProfile.notifications.rewardNotification.Length"));
        }
    }
}
