/*
 * Checks the collection, the hero card, the deck, the towers and the arena pre-battle by driving
 * the real game through typed input. Each test joins shared step arrays with its own steps and
 * runs them through GameProcess.Play, which appends "quit" and starts a new process in a fresh
 * data folder, so no test sees another's progress. The assertions then read the combined log:
 * server answer lines, scene loads, and "[get]" values picked out by GameProcess.Value (the first
 * match) or Values (all matches, in order). The order of the step arrays matters. Online has to
 * reach the world map first. DebugItems returns to that map, so OpenCollection, which taps the
 * map's deck row, works after either one.
 */
using Xunit;

namespace Game.Tests
{
    // The collection, the hero card's level up / rank up / evolve, the deck, the towers and the
    // arena pre-battle, from the world map after going online.
    public class CollectionTests
    {
        // Online on the world map with the day's bonus claimed and its popups closed.
        static readonly string[] Online =
        {
            "wait 3", "tap SplashSceneController.PlayButtonHandler", "wait 10",
            "tap DailyBonusPopupController.OnClaim", "wait 3", "key Escape", "wait 2", "key Escape", "wait 2", "key Escape", "wait 2",
        };

        // The debug screen gives every treasure (hero cards too) and XP item, then back to the map.
        static readonly string[] DebugItems =
        {
            "tap WorldMapUIManager.DebugButtonOnClick", "wait 5", "tap DebugSceneController.AddXpItems", "wait 1",
            "tap DebugSceneController.GiveAllTreasures", "wait 1", "tap DebugSceneController.BackToWorldMap", "wait 8",
        };

        // Tapping a hero of the deck row opens the collection.
        static readonly string[] OpenCollection = { "tap WorldMapUIManager.currentDeckSortedList.0.ButtonClick", "wait 3" };

        /// <summary>
        /// This test skips DebugItems, so only the starting heroes are hired. Grid indices follow
        /// the sorted order asserted below: element 2 is the scout and element 5 is the locked
        /// mage.
        /// </summary>
        [Fact]
        public void CollectionListsOwnedAndLockedHeroesSortedAndAHeroCardShowsItsStats()
        {
            // The gets before the first tap read the grid as the collection first shows it. The
            // knight's card (grid element 0) is opened before the stats button is tapped with the
            // argument true, so both stats reads refer to the knight.
            string log = GameProcess.Play(Online, OpenCollection, new[]
            {
                "get CollectionSceneController.sortedOwnedHeroes",
                "get CollectionSceneController.collectionGridElements.2.currentRarityStarsObj.name",
                "get CollectionSceneController.collectionGridElements.5.currentRarityStarsObj.name",
                "get CollectionSceneController.collectionGridElements.5.lockIcon.gameObject.activeSelf",
                "get CollectionSceneController.collectionGridElements.0.characterIcon.material.m_Floats",
                "get CollectionSceneController.collectionGridElements.5.characterIcon.material.m_Floats",
                "tap CollectionSceneController.collectionGridElements.0.ButtonClick", "wait 1",
                "tap CollectionLevelUpStatsLogic.StatsButtonOnClick true", "wait 1",
                "get CollectionLevelUpStatsLogic.heroPower.text", "get CollectionStatsViewLogic.hpText.text",
            });
            // Scene loads are printed by the game itself rather than by a get, so Contains is the
            // only way to check them.
            Assert.Contains("[scene] loaded CollectionScene", log);
            // Hired heroes first by power, then the locked ones (rank 0) by power.
            Assert.Equal("[H_KNIGHT, H_ARCHER, H_SCOUT, H_PALADIN, H_CLERIC, H_MAGE]", GameProcess.Value(log, "CollectionSceneController.sortedOwnedHeroes"));
            // Grid element 2, the scout, must carry the uncommon star object and element 5, the
            // mage, the rare one.
            Assert.Equal("uncommonRarityStars", GameProcess.Value(log, "CollectionSceneController.collectionGridElements.2.currentRarityStarsObj.name"));
            Assert.Equal("rareRarityStars", GameProcess.Value(log, "CollectionSceneController.collectionGridElements.5.currentRarityStarsObj.name"));
            // Every get value comes back as text, so booleans are compared as "True" and "False"
            // strings.
            Assert.Equal("True", GameProcess.Value(log, "CollectionSceneController.collectionGridElements.5.lockIcon.gameObject.activeSelf"));
            // Each icon greys its own material: the hired knight in colour, the locked mage grey.
            Assert.Equal("[[_EffectAmount, 0]]", GameProcess.Value(log, "CollectionSceneController.collectionGridElements.0.characterIcon.material.m_Floats"));
            // Each printed list holds one name-value pair, and only the value of _EffectAmount
            // differs between the hired and the locked icon.
            Assert.Equal("[[_EffectAmount, 1]]", GameProcess.Value(log, "CollectionSceneController.collectionGridElements.5.characterIcon.material.m_Floats"));
            // The knight's power is checked twice: once in a plain log line and once in the
            // heroPower text, and both must read 63.
            Assert.Contains("Hero name: Knight, power: 63", log);
            Assert.Equal("63", GameProcess.Value(log, "CollectionLevelUpStatsLogic.heroPower.text"));
            // The stats view's HP text is read only after the stats button tap, while the knight's
            // card is still open.
            Assert.Equal("500", GameProcess.Value(log, "CollectionStatsViewLogic.hpText.text"));
        }

        /// <summary>
        /// DebugItems gives every treasure, including hero cards. This is what lets the mage be
        /// hired here, while the refusal test below runs without it and is turned away.
        /// </summary>
        [Fact]
        public void HeroLevelsUpForCoinsRanksUpAtTheCapAndEvolvesWithCards()
        {
            // Four taps, each followed by a four-second wait, take the archer from level 1 to
            // level 5. The checked server line belongs to the last tap only.
            string levelUp = "tap CollectionLevelUpStatsLogic.LevelUpSpendCoinsButtonLogic";
            // Heroes are opened with ShowHeroCard and a hero id rather than a grid position, so
            // these steps do not depend on the collection's sort order.
            string log = GameProcess.Play(Online, DebugItems, OpenCollection, new[]
            {
                "tap WorldMapUIManager.ShowHeroCard H_ARCHER", "wait 1",
                levelUp, "wait 4", levelUp, "wait 4", levelUp, "wait 4", levelUp, "wait 4",
                "get CollectionRankUpLogic.levelCapText.text", "get CollectionLevelUpStatsLogic.currentLevelTexts.0.text",
                "tap CollectionRankUpLogic.OnRankUpButtonClick", "wait 3", "get CollectionLevelUpStatsLogic.heroRankLevel.text",
                "get CollectionRankUpLogic.levelCapText.text",
                "tap WorldMapUIManager.ShowHeroCard H_MAGE", "wait 1",
                "tap CollectionEvolveButtonLogic.OnEvolveButtonClick", "wait 8", "get CollectionLevelUpStatsLogic.heroRankLevel.text",
                "get CollectionRarityStarsLogic.currentRarityStars.2.activeSelf", "get CollectionRarityStarsLogic.currentRarityStars.3.activeSelf",
            });
            // The archer's fast curve: 80 + 120 + 160 + 200 coins to the cap of a level 1 player.
            Assert.Contains("[server] /card/coinsLevelUp: ok (H_ARCHER to level 5 for 200 coins)", log);
            // Rank 2 raises the cap by levelCapIncreasePerRankUp (5).
            Assert.Equal(new[] { "5/5", "5/10" }, GameProcess.Values(log, "CollectionRankUpLogic.levelCapText.text"));
            // This is read once, after the fourth level-up and before the rank-up, so Value's
            // first match is the level the coins reached.
            Assert.Equal("Level 5", GameProcess.Value(log, "CollectionLevelUpStatsLogic.currentLevelTexts.0.text"));
            Assert.Contains("[server] /card/rankUp: ok (H_ARCHER to rank 2)", log);
            // Cutting the log at the first "/card/rankUp" makes Value return the rank printed
            // after the server's answer. If that text is missing, IndexOf gives -1 and Substring
            // throws, which fails the test.
            Assert.Equal("2", GameProcess.Value(log.Substring(log.IndexOf("/card/rankUp")), "CollectionLevelUpStatsLogic.heroRankLevel.text"));
            // The locked mage is hired for the 40 cards of its rarity.
            Assert.Contains("[server] /card/evolve: ok (H_MAGE hired for 40 cards)", log);
            // The rank text is read after the rank-up (the archer, "2") and again after the evolve
            // (the mage). Starting at "/card/evolve" skips the "2", so the first remaining value
            // is the mage's "1".
            Assert.Equal("1", GameProcess.Value(log.Substring(log.IndexOf("/card/evolve")), "CollectionLevelUpStatsLogic.heroRankLevel.text"));
            // A rare hero's card shows three stars.
            Assert.Equal("True", GameProcess.Value(log, "CollectionRarityStarsLogic.currentRarityStars.2.activeSelf"));
            // The star objects are indexed from 0, so the third star being on and the fourth being
            // off confirms the rarity shown.
            Assert.Equal("False", GameProcess.Value(log, "CollectionRarityStarsLogic.currentRarityStars.3.activeSelf"));
        }

        /// <summary>
        /// This test runs without DebugItems, so the knight cannot rank up below level 5, cannot
        /// pay coins for level 5, and the mage has no cards. Each refusal must show its popup and
        /// send no request.
        /// </summary>
        [Fact]
        public void HeroesShortOfTheRequirementAreRefusedWithTheirMessage()
        {
            // Escape closes each refusal popup before the next step. The fourth level-up tap is
            // the one the coins cannot pay for.
            string levelUp = "tap CollectionLevelUpStatsLogic.LevelUpSpendCoinsButtonLogic";
            // After the level-ups, one Escape closes the popup the fourth tap opened, before the
            // mage's card is shown.
            string log = GameProcess.Play(Online, OpenCollection, new[]
            {
                "tap WorldMapUIManager.ShowHeroCard H_KNIGHT", "wait 1",
                "tap CollectionRankUpLogic.OnRankUpButtonClick", "wait 2", "get InfoTestPopupController.message.text", "key Escape", "wait 2",
                levelUp, "wait 4", levelUp, "wait 4", levelUp, "wait 4", levelUp, "wait 4", "key Escape", "wait 2",
                "tap WorldMapUIManager.ShowHeroCard H_MAGE", "wait 1",
                "tap CollectionEvolveButtonLogic.OnEvolveButtonClick", "wait 2", "get HowToGetPopupController.titleText.text",
                "get HowToGetPopupController.unifiedContainer.transform.children.0.gameObject.components.1.quantityText.text",
            });
            // A rank-up below the level cap only shows a message, and DoesNotContain confirms that
            // no rank-up request reached the server.
            Assert.Equal("Reach level 5 to rank up.", GameProcess.Value(log, "InfoTestPopupController.message.text"));
            Assert.DoesNotContain("/card/rankUp", log);
            // 600 coins pay for levels 2 to 4 (100 + 150 + 200); level 5 costs 250.
            Assert.Contains("[server] /card/coinsLevelUp: ok (H_KNIGHT to level 4 for 200 coins)", log);
            // This text is searched for anywhere in the log, so no hero may reach level 5 during
            // this run.
            Assert.DoesNotContain("to level 5", log);
            // The coin shortfall leads to the gem confirmation scene instead of a fifth level.
            Assert.Contains("[scene] loaded GemConfirmPopUp", log);
            // With no cards, the evolve tap opens the how-to-get popup and sends no evolve
            // request.
            Assert.DoesNotContain("/card/evolve", log);
            // The mage's cards: none of the 40 that hire it.
            Assert.Equal("Mage", GameProcess.Value(log, "HowToGetPopupController.titleText.text"));
            // The path walks to the popup's first child in unifiedContainer and then to that
            // child's component at index 1. A change to the popup's layout changes this path.
            Assert.Equal("0/40", GameProcess.Value(log, "HowToGetPopupController.unifiedContainer.transform.children.0.gameObject.components.1.quantityText.text"));
            // The log joins stdout and stderr, so any line carrying "[Exception]" from either
            // stream fails the test.
            Assert.DoesNotContain("[Exception]", log);
        }

        /// <summary>
        /// The mage is hired first. Then edit mode taps grid element 0 and then element 4, and
        /// confirms. The expected updateDeck line shows the swap those two taps make.
        /// </summary>
        [Fact]
        public void EditingTheDeckSwapsHeroesSendsItAndTheNextBattleUsesIt()
        {
            // HideHeroCard closes the mage's card before edit mode is entered.
            // CollectionPreviousButtonOnClick returns to the map, so ClickOnStage can open the
            // pre-battle that starts the battle.
            string log = GameProcess.Play(Online, DebugItems, OpenCollection, new[]
            {
                "tap WorldMapUIManager.ShowHeroCard H_MAGE", "wait 1", "tap CollectionEvolveButtonLogic.OnEvolveButtonClick", "wait 8",
                "tap WorldMapUIManager.HideHeroCard", "wait 1",
                "tap CollectionSceneController.EditButtonLogic", "wait 1",
                "tap CollectionSceneController.collectionGridElements.0.ButtonClick", "wait 1",
                "tap CollectionSceneController.collectionGridElements.4.ButtonClick", "wait 1",
                "tap CollectionSceneController.ConfirmButtonLogic", "wait 3",
                "tap WorldMapUIManager.CollectionPreviousButtonOnClick", "wait 3",
                "tap WorldMapUIManager.ClickOnStage", "wait 3", "tap PreBattlePopupController.ClickOnPlayButton", "wait 10",
                "get MinigameManager.instance.playerDeck",
            });
            // The knight's slot goes to the newly hired mage.
            Assert.Contains("[server] /card/updateDeck: ok (H_MAGE, H_ARCHER, H_SCOUT)", log);
            Assert.Contains("[scene] loaded MiniGameScene", log);
            // The deck is checked both as sent to the server and as loaded by the battle, in the
            // same order.
            Assert.Equal("[H_MAGE, H_ARCHER, H_SCOUT]", GameProcess.Value(log, "MinigameManager.instance.playerDeck"));
            // The hire's tutorials: the hire button, the new hero, the hero to put in the deck.
            foreach (string id in new[] { "TE00008", "TE00021", "TE00010" })
            {
                // Each of the three ids must appear in a successful addTutorialEvent line. The
                // order in which they appear is not checked.
                Assert.Contains("[server] /tutorial/addTutorialEvent: ok (" + id + ")", log);
            }
            // No log line may report a tutorial id that is missing from tutorialEventsDM.
            Assert.DoesNotContain("not present in tutorialEventsDM", log);
        }

        /// <summary>
        /// Opens the first tower slot's detail from the pre-battle, then levels the tower with an
        /// XP item. It then upgrades the tower and follows the next upgrade's first treasure to its
        /// how-to-get popup.
        /// </summary>
        [Fact]
        public void TowerDetailLevelsUpWithXpItemsUpgradesAndNamesWhereTreasuresComeFrom()
        {
            // Index 1 picks the second entry of the XP item list. It is added once and then paid
            // for.
            string log = GameProcess.Play(Online, DebugItems, new[]
            {
                "tap WorldMapUIManager.ClickOnStage", "wait 3", "tap PreBattlePopupController.ClickOnTowersButton", "wait 1",
                "tap PreBattlePopupController.towersSlotControllers.0.OnInfoClicked", "wait 2",
                "get TowerDetailLevelUpController.levelText.text", "get TowerDetailLevelUpController.hpText.text",
                "tap TowerDetailLevelUpController.OnLevelUpButton", "wait 2",
                "tap TowerItemPopupController.towerItemList.1.OnAddXpItem", "wait 1", "tap TowerItemPopupController.OnPayButton", "wait 3",
                "get TowerDetailLevelUpController.levelText.text",
                "tap TowerDetailRankUpController.OnUpgradeButton", "wait 3",
                "get TowerDetailRankUpController.rankUpElements.upgradeButtonText.text", "get TowerDetailLevelUpController.skillDescriptionText.text",
                "tap TowerDetailRankUpController.rankUpElements.rankUpItems.0.OnTreasureClick", "wait 2",
                "get HowToGetPopupController.titleText.text",
                "get HowToGetPopupController.listContainer.transform.children.0.gameObject.components.1.titleText.text",
            });
            // This is the first read, made before the item, at level 1 of a cap of 3.
            Assert.Equal("Level 1/3", GameProcess.Value(log, "TowerDetailLevelUpController.levelText.text"));
            Assert.Equal("1000", GameProcess.Value(log, "TowerDetailLevelUpController.hpText.text"));
            // One big XP item: 200 xp for a tax of 30 coins, level 3 (the cap of a level 1 player).
            Assert.Contains("[server] /tower/useItem: ok (T_CASTLE +200 xp)", log);
            // The level text is read twice. Cutting the log at "/tower/useItem" makes Value return
            // "Level 3/3" instead of the first read, "Level 1/3".
            Assert.Equal("Level 3/3", GameProcess.Value(log.Substring(log.IndexOf("/tower/useItem")), "TowerDetailLevelUpController.levelText.text"));
            Assert.Contains("[server] /tower/upgrade: ok (T_CASTLE to upgrade TUD_CASTLE_2)", log);
            // After the upgrade, the button counts the second upgrade out of three, and the skill
            // text shows the skill's second tier.
            Assert.Equal("Upgrade 2/3", GameProcess.Value(log, "TowerDetailRankUpController.rankUpElements.upgradeButtonText.text"));
            Assert.Equal("Arrow Storm II", GameProcess.Value(log, "TowerDetailLevelUpController.skillDescriptionText.text"));
            // The next upgrade's first cost, iron, and the first place it comes from.
            Assert.Equal("Iron", GameProcess.Value(log, "HowToGetPopupController.titleText.text"));
            // This popup lists sources in listContainer, unlike the card count, which sat in
            // unifiedContainer.
            Assert.Equal("Token store", GameProcess.Value(log, "HowToGetPopupController.listContainer.transform.children.0.gameObject.components.1.titleText.text"));
        }

        /// <summary>
        /// A server reward delivers the fort through the mailbox. The test equips it in tower slot
        /// 1, selects the first power, plays the PvP battle until it is lost, and reopens the
        /// stage.
        /// </summary>
        [Fact]
        public void ArenaPreBattleShowsDeckPowersAndStartsThePvpBattleAgainstTheOpponent()
        {
            // The steps after the mailbox close the message label (with true), the tower-earned
            // popup and one more screen with Escape. CloseBattleTutorials follows the play tap
            // because those tutorials show inside the battle.
            string log = GameProcess.Play(Online, new[] { "server reward L_TOWER_FORT 1" }, GameProcess.OpenMailboxRewards, new[]
            {
                "tap MessageLabelController.Hide true", "wait 3", "tap TowerEarnedPopUpController.Close", "wait 2", "key Escape", "wait 5",
                "get WorldMapUIManager.currentDeckSortedList.0.characterInstance",
                "tap WorldMapUIManager.ClickOnStage", "wait 3",
                "tap PreBattlePopupController.ClickOnTowersButton", "wait 1", "tap PreBattlePopupController.towersSlotControllers.1.OnEquipClicked", "wait 1",
                "get PreBattlePopupController.powersSlotControllers.0.powerName.text", "get PreBattlePopupController.playButtonAmountText.text",
                "tap PreBattlePopupController.powersSlotControllers.0.ClickOnCard", "wait 1", "get PreBattlePopupController.selectedPowersIds",
                "tap PreBattlePopupController.ClickOnPlayButton", "wait 10",
                "get MinigameManager.instance.playerDeck", "get LevelManager.heroTower.towerDefinition.id",
            }, GameProcess.CloseBattleTutorials, new[]
            {
                // The battle, left alone, is lost; back on the map the profile shows the points and
                // is closed, and the stage opens its pre-battle again.
                "wait 75", "tap LoseController.Clicked", "wait 15", "tap PlayerProfileController.HandleClick", "wait 2",
                "tap WorldMapUIManager.ClickOnStage", "wait 3", "get PreBattlePopupController.gameObject.activeSelf",
            });
            // The deck row's first hero is read on the map before the pre-battle opens.
            Assert.Equal("H_KNIGHT", GameProcess.Value(log, "WorldMapUIManager.currentDeckSortedList.0.characterInstance"));
            // The tower picked (the fort from the mailbox) is the one the battle builds.
            Assert.Equal("T_FORT", GameProcess.Value(log, "LevelManager.heroTower.towerDefinition.id"));
            Assert.Contains("[scene] loaded PreBattlePopup", log);
            Assert.Equal("Lightning", GameProcess.Value(log, "PreBattlePopupController.powersSlotControllers.0.powerName.text"));
            // This reads the play button's amount text after the fort is equipped and before the
            // power is selected.
            Assert.Equal("x1", GameProcess.Value(log, "PreBattlePopupController.playButtonAmountText.text"));
            // Tapping the first power card selects it, so the selected list holds its id alone.
            Assert.Equal("[P_LIGHTNING]", GameProcess.Value(log, "PreBattlePopupController.selectedPowersIds"));
            // Leaving the parenthesis unclosed matches only the start of the line, so any text
            // after the opponent's id is allowed.
            Assert.Contains("[server] /pvp/begin: ok (against BOT_02", log);
            // The begin request carries the selected power in its first power slot, written as
            // JSON.
            Assert.Contains("\"playerPower1\":{\"id\":\"P_LIGHTNING\"", log);
            Assert.Contains("[scene] loaded MiniGameScene", log);
            Assert.Contains("Enemy name: BOT_02", log);
            Assert.Equal("[H_KNIGHT, H_ARCHER, H_SCOUT]", GameProcess.Value(log, "MinigameManager.instance.playerDeck"));
            // The same open prefix accepts whatever details follow "lost".
            Assert.Contains("[server] /pvp/end: ok (lost", log);
            // Lost at 0 points, the player stays in the first league: the profile plays no league drop.
            Assert.DoesNotContain("[audio] play SND2119", log);
            // After the loss and the profile, tapping the stage must show the pre-battle again.
            Assert.Equal("True", GameProcess.Value(log, "PreBattlePopupController.gameObject.activeSelf"));
            Assert.DoesNotContain("[Exception]", log);
        }
    }
}
