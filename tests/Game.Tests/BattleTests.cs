// The battle: the mini-game scene from the stage pre-battle (PvE) and the arena
// pre-battle (PvP, against the CPU player), its end, pause and escape, a battle left alone, and
// the rules the battle rests on (wave timing, damage and range, status effects), each run from the
// start as a player does. Runs repeat: game time is a fixed step and the random generator seeded.
using System.Globalization;
using System.Linq;
using Xunit;
using static Game.Tests.GameProcess;

namespace Game.Tests
{
    public class BattleTests
    {
        static float Number(string log, string path)
        {
            string value = GameProcess.Value(log, path);
            Assert.True(value != null, "no value for " + path + "\n" + log);
            return float.Parse(value, CultureInfo.InvariantCulture);
        }

        [Fact]
        public void PveBattleBuildsTheLevelFillsEnergyDeploysFightsAndCastsTheTowerSkillAndAPower()
        {
            string log = Play(ToFirstStagePreBattle,
                new[] { "tap PreBattlePopupController.powersSlotControllers.0.ClickOnCard", "wait 1",
                    "get PreBattlePopupController.selectedPowersIds" },
                IntoBattle,
                new[] { "get LevelManager.status", "get LevelManager.enemyPlayer", "get WaveManager.monsterIdsList",
                    "get LevelManager.heroPlayer.currentResources", "tap LevelManager.deckButtonsList.0.ButtonClick",
                    "get SpawnManager.GetHeroElements.0.def.characterId", "get LevelManager.heroPlayer.currentResources",
                    "wait 15", "get LevelManager.heroPlayer.currentResources", "get SpawnManager.GetEnemyElements.0.currentHp",
                    "tap LevelManager.towerSkillButtonController.TriggerTowerSkill", "wait 3",
                    "tap PowerButtonController.OnClick", "wait 2", "get PowerButtonController.used" });
            Assert.Contains("[server] /pve/begin: ok (SD_C001S001", log);
            Assert.Contains("[scene] loaded MiniGameScene", log);
            Assert.Equal("[P_LIGHTNING]", GameProcess.Value(log, "PreBattlePopupController.selectedPowersIds"));
            Assert.Equal("STARTED", GameProcess.Value(log, "LevelManager.status"));
            Assert.Equal("WavePlayer", GameProcess.Value(log, "LevelManager.enemyPlayer"));
            Assert.Equal("[M_GOBLIN, M_ORC]", GameProcess.Value(log, "WaveManager.monsterIdsList"));
            // The knight (4) is paid from the energy, which fills again over game time.
            float[] energy = Values(log, "LevelManager.heroPlayer.currentResources").Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
            Assert.True(energy[0] >= 4f && energy[1] < energy[0] - 3f, string.Join(", ", energy));
            Assert.True(energy[2] > energy[1], string.Join(", ", energy));
            Assert.Equal("H_KNIGHT", GameProcess.Value(log, "SpawnManager.GetHeroElements.0.def.characterId"));
            // The knight met the first goblin and hit it.
            Assert.True(Number(log, "SpawnManager.GetEnemyElements.0.currentHp") < 180f, log);
            Assert.Contains("\"itemId\":\"SK_TOWER_ARROWS\"", log);
            Assert.Contains("[server] /pve/usePower: ok (P_LIGHTNING)", log);
            Assert.Equal("True", GameProcess.Value(log, "PowerButtonController.used"));
            // A new player's tutorials on the deck and the full energy showed.
            Assert.Contains("[server] /tutorial/addTutorialEvent: ok (TE00004)", log);
            Assert.Contains("[server] /tutorial/addTutorialEvent: ok (TE00005)", log);
            Assert.DoesNotContain("not present in tutorialEventsDM", log);
        }

        // The player sends its deck in turn; as the heroes come near the CPU's tower the CPU turns
        // DEFENDER or STRUGGLER and casts its tower skill.
        [Fact]
        public void CpuPlayerDeploysItsDeckByItsMoodInTheArena()
        {
            var play = new System.Collections.Generic.List<string>();
            for (int i = 0; i < 40; i++)
            {
                play.Add("tap LevelManager.deckButtonsList." + (i % 3) + ".ButtonClick");
                play.Add("get IA.currentMood");
                // The battle's tutorials are closed as they show.
                if (i % 4 == 3) play.Add("tap MessageLabelController.Hide false");
            }
            string log = Play(ToWorldMap, new[]
            {
                "tap WorldMapUIManager.ClickOnStage", "wait 3",
                "tap PreBattlePopupController.ClickOnPlayButton", "wait 6",
            }, play.ToArray(), new[]
            {
                "get LevelManager.enemyPlayer", "get SpawnManager.GetEnemyElements.Count", "get MinigameManager.minigameReportGatherer.countOppFire",
                "get SpawnManager.GetEnemyElements.0.def.characterId", "get LevelManager.enemyPlayer.deck.Count",
                "get MiniGameDebugUILogic.enemyDeck.0.text", "get MiniGameDebugUILogic.enemyLastChoosenAction.text",
            });
            Assert.Contains("[server] /pvp/begin: ok", log);
            Assert.Equal("CPUPlayer", GameProcess.Value(log, "LevelManager.enemyPlayer"));
            Assert.Contains(Values(log, "IA.currentMood"), m => m == "DEFENDER" || m == "STRUGGLER");
            Assert.True(Number(log, "MinigameManager.minigameReportGatherer.countOppFire") >= 1, log);
            Assert.Equal("3", GameProcess.Value(log, "LevelManager.enemyPlayer.deck.Count"));
            Assert.True(Number(log, "SpawnManager.GetEnemyElements.Count") >= 2, log);
            Assert.Contains(GameProcess.Value(log, "SpawnManager.GetEnemyElements.0.def.characterId"), new[] { "H_KNIGHT", "H_ARCHER", "H_SCOUT" });
            // The debug overlay shows the CPU's deck and its last paid action.
            Assert.Equal("Knight, cost: 4, type: TANK", GameProcess.Value(log, "MiniGameDebugUILogic.enemyDeck.0.text"));
            Assert.NotEqual("", GameProcess.Value(log, "MiniGameDebugUILogic.enemyLastChoosenAction.text"));
        }

        [Fact]
        public void DestroyingTheEnemyTowerWinsAndSendsPveEndWithTheWin()
        {
            var play = new System.Collections.Generic.List<string>();
            for (int i = 0; i < 90; i++)
            {
                play.Add("tap LevelManager.deckButtonsList." + (i % 3) + ".ButtonClick");
                // The tower skill's tutorial shows when it is ready again; it is closed first.
                if (i % 10 == 0) play.AddRange(new[] { "tap MessageLabelController.Hide false", "tap LevelManager.towerSkillButtonController.TriggerTowerSkill" });
            }
            play.AddRange(new[] { "get LevelManager.enemyTower.currentHp", "get LevelManager.status", "get MinigameManager.minigameReportGatherer.isVictory",
                "tap PveDialogMessageController.Close", "wait 10" });
            string log = Play(ToFirstStagePreBattle, IntoBattle, play.ToArray());
            Assert.Equal("0", GameProcess.Value(log, "LevelManager.enemyTower.currentHp"));
            Assert.Equal("ENDED", GameProcess.Value(log, "LevelManager.status"));
            Assert.Equal("True", GameProcess.Value(log, "MinigameManager.minigameReportGatherer.isVictory"));
            Assert.Contains("Displaying PVE message DLG_C001S001_04", log);
            Assert.Contains("[server] /pve/end: ok (SD_C001S001 won", log);
        }

        [Fact]
        public void PauseFreezesTheBattleEscapeResumesAndLeavingSurrendersTheBattle()
        {
            string log = Play(ToFirstStagePreBattle, IntoBattle, new[]
            {
                // Back on the pause popup presses its left button, Quit, which asks to leave the
                // battle; back on that popup cancels and resumes.
                "tap MiniGameSceneController.OnPauseButton", "get MiniGameRealTime.timeScale", "get InfoTestPopupController.title.text",
                "key Escape", "key Escape", "get MiniGameRealTime.timeScale",
                "key Escape", "get MiniGameRealTime.timeScale", "get InfoTestPopupController.title.text",
                "tap InfoTestPopupController.OnRightButton", "wait 5",
                "get LevelManager.heroTower.currentHp", "get MinigameManager.minigameReportGatherer.isSurrender",
                "tap PveDialogMessageController.Close", "wait 10", "tap LoseController.Clicked", "wait 10",
                // A second battle in the same session, left alone until it is lost.
                "tap StageController.ClickOnStage", "wait 3", "tap MissionsPreBattlePopUpController.OnPlayButtonClick", "wait 3",
            }, IntoBattle, new[] { "wait 120", "tap PveDialogMessageController.Close", "wait 10", "tap LoseController.Clicked", "wait 10" });
            string[] scale = Values(log, "MiniGameRealTime.timeScale");
            Assert.Equal(new[] { "0", "1", "0" }, scale);
            Assert.Equal(new[] { "Paused", "Leave the battle" }, Values(log, "InfoTestPopupController.title.text"));
            Assert.Equal("0", GameProcess.Value(log, "LevelManager.heroTower.currentHp"));
            Assert.Equal("True", GameProcess.Value(log, "MinigameManager.minigameReportGatherer.isSurrender"));
            Assert.Contains("Displaying PVE message DLG_C001S001_05", log);
            // The second battle starts after the first one's scene is gone, and ends as the first did.
            Assert.Contains("[scene] unloaded MiniGameScene", log.Substring(0, log.LastIndexOf("[scene] loaded MiniGameScene")));
            Assert.Equal(2, log.Split("[server] /pve/end: ok (SD_C001S001 lost").Length - 1);
            Assert.DoesNotContain("[Exception]", log);
        }

        [Fact]
        public void ABattleLeftAloneEndsByItselfWhenTheWavesBringDownTheTower()
        {
            string log = Play(ToFirstStagePreBattle, IntoBattle, new[]
            {
                "wait 20", "get LevelManager.status", "wait 100",
                "get LevelManager.heroTower.currentHp", "get LevelManager.status", "get MinigameManager.battleEnded",
                "get MinigameManager.minigameReportGatherer.isVictory",
            });
            Assert.Equal(new[] { "STARTED", "ENDED" }, Values(log, "LevelManager.status"));
            Assert.Equal("0", GameProcess.Value(log, "LevelManager.heroTower.currentHp"));
            Assert.Equal("True", GameProcess.Value(log, "MinigameManager.battleEnded"));
            Assert.Equal("False", GameProcess.Value(log, "MinigameManager.minigameReportGatherer.isVictory"));
            Assert.Contains("Displaying PVE message DLG_C001S001_05", log);
        }

        // The CPU starts in the STARTER mood and soon draws SWEEPER (its score grows with the square
        // of the distance to the closest enemy, the whole field here), whose actions deploy by
        // damage: the archer (the best DPS) and, while it cools down, the next best DPS (the scout),
        // never the knight. Its energy cap grows by the data's handicaps, each after its own wait: 20 s,
        // then 40 s more.
        [Fact]
        public void CpuPlayerChoosesByItsMoodsActionsAndGetsItsHandicapsOnTime()
        {
            string cap = "get LevelManager.enemyPlayer.resourceController.resourceCapDM.cap";
            string log = Play(ToWorldMap, new[]
            {
                "tap WorldMapUIManager.ClickOnStage", "wait 3",
                "tap PreBattlePopupController.ClickOnPlayButton", "wait 5", "get IA.currentMood", cap, "wait 3",
            }, CloseBattleTutorials, new[]
            {
                "wait 10", "get IA.currentMood", "get SpawnManager.GetEnemyElements.Count",
                "get SpawnManager.GetEnemyElements.0.def.characterId", "get SpawnManager.GetEnemyElements.1.def.characterId",
                "wait 10", cap, "wait 40", cap,
            });
            Assert.Equal(new[] { "STARTER", "SWEEPER" }, Values(log, "IA.currentMood"));
            Assert.True(Number(log, "SpawnManager.GetEnemyElements.Count") >= 2, log);
            Assert.Contains(GameProcess.Value(log, "SpawnManager.GetEnemyElements.0.def.characterId"), new[] { "H_ARCHER", "H_SCOUT" });
            Assert.Contains(GameProcess.Value(log, "SpawnManager.GetEnemyElements.1.def.characterId"), new[] { "H_ARCHER", "H_SCOUT" });
            Assert.Equal(new[] { "5", "7", "9" }, Values(log, "LevelManager.enemyPlayer.resourceController.resourceCapDM.cap"));
        }

        // The cleric (300 health), put in the deck in the scout's place, heals the heroes around it,
        // itself too, from its deploy: at full health, its health stays at its maximum.
        [Fact]
        public void AHealStopsAtTheCharactersMaximumHealth()
        {
            string log = Play(ToWorldMap, new[]
            {
                "tap WorldMapUIManager.DebugButtonOnClick", "wait 5", "tap DebugSceneController.GiveAllTreasures", "wait 1",
                "tap DebugSceneController.BackToWorldMap", "wait 8",
                "tap WorldMapUIManager.currentDeckSortedList.0.ButtonClick", "wait 3",
                "tap WorldMapUIManager.ShowHeroCard H_CLERIC", "wait 1", "tap CollectionEvolveButtonLogic.OnEvolveButtonClick", "wait 8",
                "tap WorldMapUIManager.HideHeroCard", "wait 1", "tap CollectionSceneController.EditButtonLogic", "wait 1",
                "tap CollectionSceneController.collectionGridElements.2.ButtonClick", "wait 1",
                "tap CollectionSceneController.collectionGridElements.3.ButtonClick", "wait 1",
                "tap CollectionSceneController.ConfirmButtonLogic", "wait 3",
                "tap WorldMapUIManager.CollectionPreviousButtonOnClick", "wait 3",
                "tap WorldMapUIManager.ClickOnStage", "wait 3", "tap PreBattlePopupController.ClickOnPlayButton", "wait 10",
                "tap MessageLabelController.Hide false",
            }, CloseBattleTutorials, new[]
            {
                "tap LevelManager.deckButtonsList.0.ButtonClick", "wait 4",
                "get SpawnManager.GetHeroElements.0.def.characterId", "get SpawnManager.GetHeroElements.0.currentHp",
            });
            Assert.Contains("[server] /card/updateDeck: ok (H_KNIGHT, H_ARCHER, H_CLERIC)", log);
            Assert.Equal("H_CLERIC", GameProcess.Value(log, "SpawnManager.GetHeroElements.0.def.characterId"));
            Assert.Equal("300", GameProcess.Value(log, "SpawnManager.GetHeroElements.0.currentHp"));
        }

        // Forest Edge: goblins at 2, 7 and 12 s and an orc at 16 s, then its last wave (a goblin
        // 10 s into it, from 20 s) again and again: a goblin every 10 s. The opening tutorials
        // closed, the battle is 7.5 s in.
        [Fact]
        public void EnemyWavesSpawnOnTheStageScheduleAndTheLastWaveRepeats()
        {
            string log = Play(ToFirstStagePreBattle, IntoBattle, new[]
            {
                "get SpawnManager.GetEnemyElements.Count", "wait 3", "get SpawnManager.GetEnemyElements.Count",
                "wait 4", "get SpawnManager.GetEnemyElements.Count", "wait 5", "get SpawnManager.GetEnemyElements.Count",
                "wait 5", "get SpawnManager.GetEnemyElements.Count", "wait 14", "get SpawnManager.GetEnemyElements.Count",
                "wait 10", "get SpawnManager.GetEnemyElements.Count", "wait 10", "get SpawnManager.GetEnemyElements.Count",
                "get SpawnManager.GetEnemyElements.3.def.characterId",
            });
            Assert.Equal(new[] { "2", "2", "3", "4", "4", "5", "6", "7" }, Values(log, "SpawnManager.GetEnemyElements.Count"));
            Assert.Equal("M_ORC", GameProcess.Value(log, "SpawnManager.GetEnemyElements.3.def.characterId"));
        }

        // The knight walks until the first goblin is within its range (50 wide, so 25 each way),
        // stops and attacks: its first hit is its attack (20) plus its Shield Bash skill's hit
        // (1.5 x 20) and knocks the goblin back; the next, with the bash cooling down, is its
        // attack alone. The goblin's hits take 25 each.
        [Fact]
        public void ACharacterAttacksTheEnemyInRangeWithItsAttackAndSkillEffects()
        {
            var lines = new System.Collections.Generic.List<string> { "tap LevelManager.deckButtonsList.0.ButtonClick", "wait 9" };
            for (int i = 0; i < 4; i++)
            {
                lines.AddRange(new[] { "wait 1", "get SpawnManager.GetHeroElements.0.transform.position.x", "get SpawnManager.GetHeroElements.0.status",
                    "get SpawnManager.GetHeroElements.0.currentHp", "get SpawnManager.GetHeroElements.0.rangeDetector.enemiesInRange.Count",
                    "get SpawnManager.GetEnemyElements.0.transform.position.x", "get SpawnManager.GetEnemyElements.0.currentHp",
                    "get SpawnManager.GetEnemyElements.0.status" });
            }
            string log = Play(ToFirstStagePreBattle, IntoBattle, lines.ToArray());
            float[] heroX = Values(log, "SpawnManager.GetHeroElements.0.transform.position.x").Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
            float[] enemyX = Values(log, "SpawnManager.GetEnemyElements.0.transform.position.x").Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
            Assert.Equal(new[] { "1", "1", "1", "1" }, Values(log, "SpawnManager.GetHeroElements.0.rangeDetector.enemiesInRange.Count"));
            Assert.DoesNotContain("RUNWALKING", Values(log, "SpawnManager.GetHeroElements.0.status"));
            Assert.Equal(heroX[0], heroX[3]);
            Assert.True(enemyX[0] - heroX[0] > 0 && enemyX[0] - heroX[0] <= 25f, heroX[0] + " " + enemyX[0]);
            Assert.Equal(new[] { "130", "130", "130", "110" }, Values(log, "SpawnManager.GetEnemyElements.0.currentHp"));
            Assert.Equal("KNOCKED_BACK", Values(log, "SpawnManager.GetEnemyElements.0.status")[0]);
            Assert.Equal(new[] { "500", "500", "475", "450" }, Values(log, "SpawnManager.GetHeroElements.0.currentHp"));
        }

        // Frost (a power) puts two statuses on every enemy character for 3 s: a tenth of its speed
        // and three times its attack delay; both are removed when they end.
        [Fact]
        public void AStatusEffectChangesTheEntityWhileItLastsAndIsRemovedAfter()
        {
            string[] get = { "get SpawnManager.GetEnemyElements.0.movementSpeedFactor", "get SpawnManager.GetEnemyElements.0.attackCooldownTimeFactor",
                "get SpawnManager.GetEnemyElements.0.appliedStatuses.Count" };
            string log = Play(ToFirstStagePreBattle,
                new[] { "tap PreBattlePopupController.powersSlotControllers.1.ClickOnCard", "wait 1", "get PreBattlePopupController.selectedPowersIds" },
                IntoBattle, new[] { "wait 3" }, get, new[] { "tap PowerButtonController.OnClick" }, get, new[] { "wait 4" }, get);
            Assert.Equal("[P_FREEZE]", GameProcess.Value(log, "PreBattlePopupController.selectedPowersIds"));
            Assert.Equal(new[] { "1", "0.1", "1" }, Values(log, "SpawnManager.GetEnemyElements.0.movementSpeedFactor"));
            Assert.Equal(new[] { "1", "3", "1" }, Values(log, "SpawnManager.GetEnemyElements.0.attackCooldownTimeFactor"));
            Assert.Equal(new[] { "0", "2", "0" }, Values(log, "SpawnManager.GetEnemyElements.0.appliedStatuses.Count"));
        }
    }
}
