// The arena leaderboard, seasons and player tasks, each run from the start as a player does.
using Xunit;
using static Game.Tests.GameProcess;

namespace Game.Tests
{
    /// <summary>
    /// Each test feeds a script of steps to the game and then checks the log text it returns.
    /// Server answers and scene loads are matched as text with Assert.Contains, and each "get"
    /// result is looked up by the same path the step used.
    /// </summary>
    public class LeaderboardAndTasksTests
    {
        [Fact]
        public void LeaderboardShowsRankTop10RewardsAndFriends()
        {
            // The steps run one after another, and each "wait" gives a scene or a server answer
            // time to arrive before the next "get" reads it. Signing in restarts the game at the
            // splash scene, so the play button, the leaderboard and its friends tab are tapped
            // again before the friends list is read.
            string log = Play(ToWorldMap, new[]
            {
                "tap WorldMapUIManager.OpenLeaderboard", "wait 3",
                "get LeaderboardController.slotUserControllersList.Count",
                "get LeaderboardSlotController.userName.text",
                "get UserProfileManager.instance.userProfile.basicUserData.currentRank",
                "tap LeaderboardController.OpenTop10Leaderboard", "wait 3",
                "get LeaderboardController.slotTop10ControllersList.Count",
                "tap LeaderboardController.OpenRewardsSection", "wait 3",
                "get LeaderboardRewardsTabController.weeklyReward.arenaRewardIds",
                "get LeaderboardRewardSlotController.placeLabel.text",
                "get LootItemDisplayLogic.lootAmountText.text",
                // Friends: not signed in to Facebook, so the connect button; signing in restarts.
                "tap LeaderboardController.OpenFriendsLeaderboard", "wait 2",
                "tap InfoTestPopupController.OnRightButton", "wait 2",
                "get LeaderboardController.fbButtonConnect.activeSelf",
                "tap LeaderboardController.FbButtonHandler", "wait 3",
                "tap InfoTestPopupController.OnRightButton", "wait 5",
                "tap SplashSceneController.PlayButtonHandler", "wait 10",
                "tap WorldMapUIManager.OpenLeaderboard", "wait 3",
                "tap LeaderboardController.OpenFriendsLeaderboard", "wait 3",
                "get LeaderboardController.slotFriendsControllersList.Count",
                "get LeaderboardSlotController.userName.text",
            });

            // The ranking answer carries 3 entries and the slot count read afterwards is also 3,
            // so one slot is built for each entry.
            Assert.Contains("[server] /ranking/getMyRanking: ok (3 entries)", log);
            Assert.Equal("3", GameProcess.Value(log, "LeaderboardController.slotUserControllersList.Count"));
            Assert.Equal("3", GameProcess.Value(log, "UserProfileManager.instance.userProfile.basicUserData.currentRank"));
            Assert.Contains("[server] /ranking/getTop10Ranking: ok (3 entries)", log);
            Assert.Equal("3", GameProcess.Value(log, "LeaderboardController.slotTop10ControllersList.Count"));
            // The weekly reward's ids are logged as one bracketed, comma-separated list, in this
            // order.
            Assert.Equal("[AR_TOP1, AR_TOP10, AR_TOP100]", GameProcess.Value(log, "LeaderboardRewardsTabController.weeklyReward.arenaRewardIds"));
            Assert.Equal("1", GameProcess.Value(log, "LeaderboardRewardSlotController.placeLabel.text"));
            Assert.Equal("x100", GameProcess.Value(log, "LootItemDisplayLogic.lootAmountText.text"));
            // The connect button is read after the friends tab's popup is closed and before
            // FbButtonHandler is tapped, so it shows the signed-out state.
            Assert.Equal("True", GameProcess.Value(log, "LeaderboardController.fbButtonConnect.activeSelf"));
            // The friends ranking reaches the server only after the restart, with one entry, which
            // matches the one friends slot counted next.
            Assert.Contains("[server] /ranking/getFbFriendsRank: ok (1 entries)", log);
            Assert.Equal("1", GameProcess.Value(log, "LeaderboardController.slotFriendsControllersList.Count"));
            // userName.text is read twice, once on the player's list and once on the friends list,
            // and Value gives only the first read. Assert.Contains is used instead, and it passes
            // if either read logged this name.
            Assert.Contains("[get] LeaderboardSlotController.userName.text = Local Tester", log);
        }

        [Fact]
        public void SeasonWeekCountsDownAndTheNextWeekIsPickedWhenItEnds()
        {
            // The timer label is read 2 seconds after the rewards screen opens and again 65
            // seconds later. Then 540 more seconds pass, so at least 607 seconds of waits follow
            // the map, which is past the week's ten-minute end.
            string log = Play(ToWorldMap, new[]
            {
                "get ArenaSeasonManager.currentSeason.seasonId",
                "get ArenaSeasonManager.currentWeek.weekId",
                "tap WorldMapUIManager.OpenRewardsLeaderboard", "wait 2",
                "get SeasonTimerController.amountLabel.text",
                "wait 65",
                "get SeasonTimerController.amountLabel.text",
                // The week ends ten minutes after the engine clock starts.
                "wait 540",
                "get InfoTestPopupController.title.text",
                "tap InfoTestPopupController.OnRightButton", "wait 5",
                "tap SplashSceneController.PlayButtonHandler", "wait 10",
                "get ArenaSeasonManager.currentWeek.weekId",
                "get UserProfileManager.instance.userProfile.notifications.rewardNotification.0.lootId",
                "get UserProfileManager.instance.userProfile.notifications.rewardNotification.Length",
                "get UserProfileManager.instance.userProfile.basicUserData.arenaPoints",
            });

            Assert.Equal("SEASON_2026_1", GameProcess.Value(log, "ArenaSeasonManager.currentSeason.seasonId"));
            Assert.Equal("SW_2026_01", GameProcess.Value(log, "ArenaSeasonManager.currentWeek.weekId"));
            // Values returns every read of a path in order, here two: the label drops from 9 to 8
            // minutes over the 65-second wait.
            string[] minutes = Values(log, "SeasonTimerController.amountLabel.text");
            Assert.Equal(new[] { "9", "8" }, minutes);
            // The week's end shows a popup with this title. Tapping its right button restarts the
            // game, and after the splash play button the season manager holds the next week.
            Assert.Equal("A new week begins", GameProcess.Value(log, "InfoTestPopupController.title.text"));
            // currentWeek.weekId is read twice and Value gives the first read (SW_2026_01 above),
            // so the new week's id is found with Assert.Contains.
            Assert.Contains("[get] ArenaSeasonManager.currentWeek.weekId = SW_2026_02", log);
            // The week ended at place 3: the top 10's rewards (gems and crystals) in the mailbox;
            // the new week's arena points start from none.
            Assert.Equal("L_GEM", GameProcess.Value(log, "UserProfileManager.instance.userProfile.notifications.rewardNotification.0.lootId"));
            Assert.Equal("2", GameProcess.Value(log, "UserProfileManager.instance.userProfile.notifications.rewardNotification.Length"));
            Assert.Equal("0", GameProcess.Value(log, "UserProfileManager.instance.userProfile.basicUserData.arenaPoints"));
        }

        [Fact]
        public void PlayerTasksListProgressAndAFinishedOneIsClaimed()
        {
            // A hero is given on the debug screen first, so the mission task is already done when
            // the tasks screen opens. The list is read on the opening tab, then on the weekly tab,
            // then back on the missions tab, where the progress bar is read and the claim button
            // tapped.
            string log = Play(ToWorldMap, new[]
            {
                // A hero recruited from the debug screen finishes the mission task PT_M_RECRUIT.
                "tap WorldMapUIManager.DebugButtonOnClick", "wait 5",
                "tap DebugSceneController.GiveRandomHero", "wait 3",
                "tap DebugSceneController.BackToWorldMap", "wait 10",
                "tap WorldMapUIManager.QuestButtonLogic", "wait 5",
                "get PlayerTaskSceneController.itemList.content.childCount",
                "get PlayerTaskListItemController.taskDM.taskId",
                "get PlayerTaskListItemController.claimButton.activeSelf",
                "tap PlayerTaskSceneController.OnWeeklyClick",
                "get PlayerTaskSceneController.itemList.content.childCount",
                "tap PlayerTaskSceneController.OnMissionClick",
                "get PlayerTaskSceneController.itemList.content.childCount",
                "get PlayerTaskListItemController.progressBar.value",
                "tap PlayerTaskListItemController.OnClaimButton", "wait 3",
                "get TreasureObjectResultController.treasureQuantity.text",
                "get UserProfileManager.instance.userProfile.globalPlayerTasks.playerTasksCompleted",
            });

            // Values gives the child counts in the order the tabs were shown: 3 on the opening
            // list, 4 on the weekly tab and 3 on the missions tab.
            string[] counts = Values(log, "PlayerTaskSceneController.itemList.content.childCount");
            Assert.Equal(new[] { "3", "4", "3" }, counts);
            // The daily task shown first is unfinished: no claim button.
            Assert.Equal("PT_D_PLAY_STAGES", GameProcess.Value(log, "PlayerTaskListItemController.taskDM.taskId"));
            Assert.Equal("False", GameProcess.Value(log, "PlayerTaskListItemController.claimButton.activeSelf"));
            Assert.Equal("1", GameProcess.Value(log, "PlayerTaskListItemController.progressBar.value"));
            // The claim sends the task's id with its scope in parentheses, and the reward then
            // shows in a results popup as +150.
            Assert.Contains("[server] /user/claimPlayerTaskReward: ok (PT_M_RECRUIT (GLOBAL))", log);
            Assert.Contains("[scene] loaded PlayerTaskResultsPopUp", log);
            Assert.Equal("+150", GameProcess.Value(log, "TreasureObjectResultController.treasureQuantity.text"));
            Assert.Equal("[PT_M_RECRUIT]", GameProcess.Value(log, "UserProfileManager.instance.userProfile.globalPlayerTasks.playerTasksCompleted"));
        }

        // Opened straight from the start (no scene before it), a store task's go button still opens
        // its store.
        [Fact]
        public void AStoreTaskOpenedFromTheStartGoesToItsStore()
        {
            // Item is a path prefix ending in a dot: the third child (index 2) of the list's
            // content, then the component at index 1 of that child's game object. Each step
            // appends a member name to it.
            const string Item = "PlayerTaskSceneController.itemList.content.children.2.gameObject.components.1.";
            // RunScene opens the game straight at PlayerTaskScene with these steps. The 10-second
            // wait gives the list time to fill before the item is read, and "quit" ends the run.
            string log = RunScene("PlayerTaskScene", "wait 10",
                "get " + Item + "taskDM.taskId", "tap " + Item + "OnGoButton", "wait 5",
                "get SceneTransitionManager.currentScene", "quit");
            Assert.Equal("PT_D_BUY_OFFER", Value(log, Item + "taskDM.taskId"));
            // No "[Exception]" text may appear anywhere in the run, and the scene manager's
            // current scene must then be the store.
            Assert.DoesNotContain("[Exception]", log);
            Assert.Equal("StoreSceneRefactor", Value(log, "SceneTransitionManager.currentScene"));
        }
    }
}
