// The missions: the mission map and its chapters, a stage's pre-battle, nukes, stage
// dialogs and tries refills, each run from the start as a player does.
using Xunit;
using static Game.Tests.GameProcess;

namespace Game.Tests
{
    /// <summary>
    /// Both static step lists are built with Join, and static field initializers run in the order
    /// they are written. ToSecondMapAllCleared must stay above ToClearedFirstStage, or the second
    /// would be built before the first is set.
    /// </summary>
    public class MissionTests
    {
        // Every stage cleared from the debug screen, then the map of the last playable chapter (C002).
        static readonly string[] ToSecondMapAllCleared = Join(ToWorldMap, new[]
        {
            "tap WorldMapUIManager.DebugButtonOnClick", "wait 5",
            "tap DebugSceneController.UnlockPveProgress", "wait 3",
            "tap DebugSceneController.BackToWorldMap", "wait 10",
            "tap WorldMapUIManager.GoToMissionMapScene", "wait 10",
        });

        // From there, the first chapter picked in the chapter selection and its first stage tapped.
        static readonly string[] ToClearedFirstStage = Join(ToSecondMapAllCleared, new[]
        {
            "tap WorldMapUIManager.ShowChapterSelectionPopUp", "wait 3",
            "tap ChapterSlotController.OnButtonTap", "wait 10",
            "tap StageController.ClickOnStage", "wait 3",
        });

        [Fact]
        public void MissionMapShowsTheChapterStagesByProgressWithItsMusic()
        {
            // The StageController lines give each stage's number, id, quoted name and state. On
            // the first map, stage 1 is Unlocked while stages 2 and 4 are Locked.
            string log = Play(ToFirstMap, new[] { "get MissionProgressManager.instance.currentLoadedChapter.chapterId" });
            Assert.Contains("[scene] loaded MissionMapScene", log);
            Assert.Equal("C001", GameProcess.Value(log, "MissionProgressManager.instance.currentLoadedChapter.chapterId"));
            Assert.Contains("StageController: stage 1 SD_C001S001 \"Forest Edge\" Unlocked", log);
            Assert.Contains("StageController: stage 2 SD_C001S002 \"Goblin Trail\" Locked", log);
            Assert.Contains("StageController: stage 4 SD_C001S004 \"Troll's Hall\" Locked", log);
            Assert.Contains("[audio] play music_chapter01", log);
        }

        [Fact]
        public void ChapterSelectionListsTheChaptersAndPickingOneLoadsItsMap()
        {
            // With every stage cleared, the map opens at C002. The slot tap in the chapter
            // selection then loads C001, as the transition line and the C001 stage state show.
            string log = Play(ToSecondMapAllCleared, new[]
            {
                "tap WorldMapUIManager.ShowChapterSelectionPopUp", "wait 3",
                "tap ChapterSlotController.OnButtonTap", "wait 10",
            });
            Assert.Contains("StageController: stage 1 SD_C002S001 \"Troll Bridge\" Cleared", log);
            // Carriage returns are removed and the line must end right after "playable". This
            // checks that C001 is not marked current, whatever line endings the log uses.
            Assert.Contains("ChapterSlotController: chapter C001 playable\n", log.Replace("\r", ""));
            Assert.Contains("ChapterSlotController: chapter C002 playable, current", log);
            Assert.Contains("MissionMapTransitionController: going to C001", log);
            Assert.Contains("StageController: stage 4 SD_C001S004 \"Troll's Hall\" Cleared", log);
        }

        [Fact]
        public void StagePreBattleBeginsTheStageAndRequestsTheBattle()
        {
            // Stage 1 is tapped and its pre-battle popup is read. Play is then tapped on it and on
            // the general pre-battle popup that follows, which sends the begin request and moves
            // to the mini game.
            string log = Play(ToFirstMap, new[]
            {
                "tap StageController.ClickOnStage", "wait 3",
                "get MissionsPreBattlePopUpController.stageTitleText.text",
                "get MissionsPreBattlePopUpController.playButtonCost.text",
                "tap MissionsPreBattlePopUpController.OnPlayButtonClick", "wait 3",
                "tap PreBattlePopupController.ClickOnPlayButton", "wait 5",
            });
            Assert.Equal("Forest Edge", GameProcess.Value(log, "MissionsPreBattlePopUpController.stageTitleText.text"));
            Assert.Equal("-1", GameProcess.Value(log, "MissionsPreBattlePopUpController.playButtonCost.text"));
            Assert.Contains("[server] /pve/begin: ok (SD_C001S001", log);
            // The log holds the stage's data as JSON text, so the enemy and the possible loot are
            // matched as raw JSON fragments.
            Assert.Contains("\"enemy1\":{\"id\":\"M_GOBLIN\"", log);
            Assert.Contains("\"possibleLoot1\":{\"id\":\"PR_C001S001_COINS\"", log);
            Assert.Contains("TransferToNextScene: going to MiniGameScene", log);
        }

        [Fact]
        public void StageThePlayerCannotPayRefusesPlayAndNukeAndSendsNothing()
        {
            // The tapped stage here is on the C002 map with every stage cleared. Play is tapped,
            // the refusal popup is closed, and then nuke is tapped.
            string log = Play(ToSecondMapAllCleared, new[]
            {
                "tap StageController.ClickOnStage", "wait 3",
                "tap MissionsPreBattlePopUpController.OnPlayButtonClick", "wait 3",
                "get GemConfirmPopUpController.titleText.text",
                "tap GemConfirmPopUpController.CloseButtonLogic", "wait 2",
                "tap MissionsPreBattlePopUpController.OnNukeButtonClick", "wait 3",
                "get GemConfirmPopUpController.contentText.text",
            });
            // Each refusal opens the gem confirm popup with its own text: the title for hearts
            // when play is tapped, the content for nukes.
            Assert.Equal("Not enough Hearts", GameProcess.Value(log, "GemConfirmPopUpController.titleText.text"));
            Assert.Equal("You do not have enough Nukes.", GameProcess.Value(log, "GemConfirmPopUpController.contentText.text"));
            // Neither request appears anywhere in the log.
            Assert.DoesNotContain("/pve/begin", log);
            Assert.DoesNotContain("/pve/nuke", log);
        }

        [Fact]
        public void NukeClearsACompletedStageAndTheResultsShowWhatItGave()
        {
            // Hearts is read before and after the nuke, so Values gives both readings in order.
            const string Hearts = "CurrencyButtonGroupController.heartText.text";
            string log = Play(ToClearedFirstStage, new[]
            {
                "get " + Hearts, "tap MissionsPreBattlePopUpController.OnNukeButtonClick", "wait 5",
                "get NukeResultsPopUpController.model.nukeResponseObject.pveRewardIds",
                "get NukeResultsPopUpController.coinsText.text", "get " + Hearts,
            });
            // The nuke pays the stage's play cost too: a heart.
            Assert.Equal(new[] { "10 / 10", "9 / 10" }, Values(log, Hearts));
            // The nuke answer names the stage and counts 2 rewards, and these are the two ids the
            // results popup's model holds.
            Assert.Contains("[server] /pve/nuke: ok (SD_C001S001 nuked, 2 rewards)", log);
            Assert.Contains("[scene] loaded NukeResultsPopUp", log);
            Assert.Equal("[PR_C001S001_COINS, PR_C001S001_KNIGHT_CARDS]", GameProcess.Value(log, "NukeResultsPopUpController.model.nukeResponseObject.pveRewardIds"));
            Assert.Equal("+50", GameProcess.Value(log, "NukeResultsPopUpController.coinsText.text"));
        }

        [Fact]
        public void NukeOfAStageNotClearedIsRefused()
        {
            // Stage 1 of the first map has not been cleared, so the nuke controls are hidden, but
            // the tap is still sent to the handler.
            string log = Play(ToFirstMap, new[]
            {
                "tap StageController.ClickOnStage", "wait 3",
                "get MissionsPreBattlePopUpController.nukeElements.activeSelf",
                "tap MissionsPreBattlePopUpController.OnNukeButtonClick", "wait 3",
            });
            Assert.Equal("False", GameProcess.Value(log, "MissionsPreBattlePopUpController.nukeElements.activeSelf"));
            // The input line proves the tap took place, so the missing nuke request comes from the
            // handler refusing it rather than from a tap that never happened.
            Assert.Contains("[input] tap MissionsPreBattlePopUpController.OnNukeButtonClick", log);
            Assert.DoesNotContain("/pve/nuke", log);
        }

        [Fact]
        public void StageDialogShowsItsMessagesInOrder()
        {
            // ToFirstStagePreBattle stops at the pre-battle popup. After play, 15 seconds pass
            // before the first dialog is read, and each Close moves to the next message.
            string log = Play(ToFirstStagePreBattle, new[]
            {
                "tap PreBattlePopupController.ClickOnPlayButton", "wait 15",
                "get PveDialogMessageController.leftInfoText.text",
                "tap PveDialogMessageController.Close", "wait 2",
                "get PveDialogMessageController.rightInfoText.text",
                "tap PveDialogMessageController.Close", "wait 2",
                "tap PveDialogMessageController.Close", "wait 2",
            });
            int first = log.IndexOf("Displaying PVE message DLG_C001S001_01");
            int second = log.IndexOf("Displaying PVE message DLG_C001S001_02");
            int third = log.IndexOf("Displaying PVE message DLG_C001S001_03");
            // IndexOf gives -1 for a message that never showed, so first >= 0 and the two strict
            // comparisons require all three messages in this order. For example, a missing second
            // message (-1) fails first < second. The log is passed as the failure message.
            Assert.True(first >= 0 && first < second && second < third, log);
            // The first message is read on the left side and the second on the right.
            Assert.Equal("Goblins! They are raiding the village again.", GameProcess.Value(log, "PveDialogMessageController.leftInfoText.text"));
            Assert.Equal("Shiny coins! Take them all!", GameProcess.Value(log, "PveDialogMessageController.rightInfoText.text"));
        }

        [Fact]
        public void StageOutOfTriesOffersARefillAndTheTriesComeBack()
        {
            // The first nuke is tapped on the pre-battle popup and the second on the results
            // popup. The next results-popup tap has no tries left and opens the purchase popup,
            // whose buy button refills the stage before the stage is opened again.
            string log = Play(ToClearedFirstStage, new[]
            {
                "tap MissionsPreBattlePopUpController.OnNukeButtonClick", "wait 5",
                "tap NukeResultsPopUpController.OnNukeButtonTap", "wait 5",
                "tap NukeResultsPopUpController.OnNukeButtonTap", "wait 3",
                "get PurchasePopUpController.contentText.text",
                "tap PurchasePopUpController.OnPurchaseButtonTap", "wait 3",
                "tap StageController.ClickOnStage", "wait 3",
                "get MissionsPreBattlePopUpController.triesAmountText.text",
            });
            // Splitting on the answer text gives one more piece than it has matches: 2 nukes give
            // 3 pieces, and 3 - 1 = 2.
            Assert.Equal(2, log.Split("[server] /pve/nuke: ok (SD_C001S001").Length - 1);
            Assert.Equal("Spend 50 COIN?", GameProcess.Value(log, "PurchasePopUpController.contentText.text"));
            Assert.Contains("[server] /pve/refillTries: ok (SD_C001S001 refilled)", log);
            Assert.Equal("0/2", GameProcess.Value(log, "MissionsPreBattlePopUpController.triesAmountText.text"));
        }
    }
}
