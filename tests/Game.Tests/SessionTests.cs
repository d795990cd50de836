/*
 * Each test drives one game run through a script of console commands (waits, taps, gets, server
 * controls and quit) and then checks the log it gets back. The checks match three kinds of lines:
 * the server's bracketed lines, the [get] lines written for each get, and the game's own messages.
 * Order in a script matters. A "server down" or "server fail" line only affects requests sent
 * after it, and each get reads the state at the point where it stands. Most tests use
 * GameProcess.Run. The cached data model test instead runs twice with RunIn in a folder from
 * NewDataFolder, so its second run sees the first run's files.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    // Going online: the session with the game-server stand-in, the data model download,
    // the server's error answers, the Facebook link and the daily login.
    public class SessionTests
    {
        /// <summary>
        /// The splash's play tap, which sends the login. Any server failure meant for the login has
        /// to be armed earlier in the script than this line.
        /// </summary>
        const string Play = "tap SplashSceneController.PlayButtonHandler";

        [Fact]
        public void PlayGoesOnlineWithThePlatformUserAndReachesTheWorldMap()
        {
            // The first wait lets the splash load before Play. The second gives the login and the
            // scene change time before the gets read the platform user id, the profile's id, its
            // deck and the connection state.
            string log = GameProcess.Run("wait 3", Play, "wait 3", "get LCDController.instance.UserId",
                "get UserProfileManager.instance.userProfile.basicUserData._id", "get UserProfileManager.instance.userProfile.deck",
                "get SessionManager.instance.connectedState", "quit");
            // The platform user's id is read back from this run's log, so the login and profile
            // lines below are checked against the same player without a fixed id.
            string user = GameProcess.Value(log, "LCDController.instance.UserId");
            Assert.Contains("FB.Init ready", log);
            // The server's line ties the login to that user as a new player, and the session is
            // named s1.
            Assert.Contains("[server] /session/login: ok (new player " + user + ", session s1)", log);
            Assert.Contains("[get] UserProfileManager.instance.userProfile.basicUserData._id = " + user, log);
            // The starting deck is the data's DefaultDeckConfig.
            Assert.Contains("[get] UserProfileManager.instance.userProfile.deck = [H_KNIGHT, H_ARCHER, H_SCOUT]", log);
            // The cached data model matches the server's here, so going online downloads nothing.
            // The next test changes the cached copy and gets a download.
            Assert.DoesNotContain("DataModelFile: downloading", log);
            Assert.Contains("InitializationManager: State changed to: OnlineReady", log);
            Assert.Contains("[get] SessionManager.instance.connectedState = Connected", log);
            Assert.Contains("TransferToNextScene: going to WorldMapScene", log);
        }

        [Fact]
        public void ACachedDataModelOtherThanTheServersIsDownloadedWhenGoingOnline()
        {
            // A first run in the new folder boots and quits, so that the folder holds the cached
            // datamodel.json that the next line changes.
            string data = GameProcess.NewDataFolder();
            GameProcess.RunIn(data, "wait 3", "quit");
            // The cached copy now differs from the server's by one byte, so its hash does too.
            File.AppendAllText(Path.Combine(data, "datamodel.json"), "\n");
            // The second run in the same folder goes online with the changed cache. The get then
            // reads the hash the game keeps afterwards.
            string log = GameProcess.RunIn(data, "wait 3", Play, "wait 2", "get InitializationManager.instance.dataModelHash", "quit");
            // Group 1 is the hex hash that follows the version number in the server's listening
            // line. This way the checks below need no fixed hash value.
            string serverHash = Regex.Match(log, @"listening on 127\.0\.0\.1 \(data model version \d+, ([0-9a-f]+)\)").Groups[1].Value;
            Assert.Contains("SessionManager.UpdateDataModelFile", log);
            Assert.Contains("[server] GET /datamodel.json", log);
            // The download replaces the changed copy, so the stored hash and the kept hash both
            // equal the server's.
            Assert.Contains("DataModelFile: stored data model version 1 hash " + serverHash, log);
            Assert.Contains("[get] InitializationManager.instance.dataModelHash = " + serverHash, log);
            Assert.Contains("TransferToNextScene: going to WorldMapScene", log);
        }

        [Fact]
        public void WithNoServerConnectOffersQuitAndRetryAndRetryConnectsOnceItIsBack()
        {
            // The server goes down before Play, so the login fails. The popup's labels and the
            // state are read while it is still down. Then the server comes back and Retry, the
            // right button, is tapped.
            string log = GameProcess.Run("wait 3", "server down", Play, "wait 3",
                "get InfoTestPopupController.title.text", "get InfoTestPopupController.leftLabel.text",
                "get InfoTestPopupController.rightLabel.text", "get InitializationManager.instance.CurrentState",
                "server up", "tap InfoTestPopupController.OnRightButton", "wait 2",
                "get InitializationManager.instance.CurrentState", "quit");
            Assert.Contains("Communication error on endpoint: ", log);
            Assert.Contains("[get] InfoTestPopupController.title.text = Cannot connect", log);
            Assert.Contains("[get] InfoTestPopupController.leftLabel.text = Quit", log);
            Assert.Contains("[get] InfoTestPopupController.rightLabel.text = Retry", log);
            // A failed connect leaves initialization in BootReady. The later OnlineReady line
            // shows that Retry finished it.
            Assert.Contains("[get] InitializationManager.instance.CurrentState = BootReady", log);
            Assert.Contains("[server] /session/login: ok (new player", log);
            Assert.Contains("[get] InitializationManager.instance.CurrentState = OnlineReady", log);
        }

        [Fact]
        public void AnExpiredSessionShowsItsPopupAndReconnectsToTheWorldMap()
        {
            // Once online, the server is set to answer SessionExpired, and a UserExists call is
            // tapped so that a request meets the failure. The popup's right button then starts the
            // new login.
            string log = GameProcess.Run("wait 3", Play, "wait 5", "server fail SessionExpired",
                "tap SessionManager.UserExists", "get InfoTestPopupController.title.text",
                "tap InfoTestPopupController.OnRightButton", "wait 3",
                "get SessionManager.instance.connectedState", "get SceneTransitionManager.currentScene", "quit");
            Assert.Contains("[server] /user/exists: SessionExpired", log);
            Assert.Contains("[get] InfoTestPopupController.title.text = Session expired", log);
            // The second login is logged for a returning player, not a new one.
            Assert.Contains("[server] /session/login: ok (returning player", log);
            Assert.Contains("[get] SessionManager.instance.connectedState = Connected", log);
            Assert.Contains("[get] SceneTransitionManager.currentScene = WorldMapScene", log);
        }

        [Fact]
        public void MaintenanceShowsTheServersMessageAndQuits()
        {
            // Maintenance comes once online, so quitting schedules the retention reminders.
            string log = GameProcess.Run("wait 3", Play, "wait 5", "server fail Maintenance", "tap SessionManager.UserExists",
                "get InfoTestPopupController.title.text", "get InfoTestPopupController.message.text",
                "tap InfoTestPopupController.OnRightButton", "quit");
            Assert.Contains("[get] InfoTestPopupController.title.text = We'll be right back", log);
            Assert.Contains("[get] InfoTestPopupController.message.text = The game is under maintenance. Please come back soon.", log);
            Assert.Contains("[Quit]", log);
            // The quit has to run through without any exception being logged.
            Assert.DoesNotContain("[Exception]", log);
        }

        [Fact]
        public void ABinaryUpdateRequiredOpensTheStorePageOfThePlatformAndQuits()
        {
            // The failure is armed before Play, so the login itself gets BinaryUpdateRequired and
            // the force-update popup comes up in place of the world map.
            string log = GameProcess.Run("wait 3", "server fail BinaryUpdateRequired", Play,
                "get ForceUpdatePopUpController.contentText.text", "tap ForceUpdatePopUpController.ConfirmButtonLogic", "quit");
            Assert.Contains("[get] ForceUpdatePopUpController.contentText.text = There is a new version of the game available, please update.", log);
            // Only the store link's prefix is checked, not the id that follows it.
            Assert.Contains("[OpenURL] market://details?id=", log);
            Assert.Contains("[Quit]", log);
        }

        [Fact]
        public void AnUnknownErrorRestartsToTheSplashAndADataModelUpdateDownloadsAndRetries()
        {
            // Two failures in one run. UnknownError on a request once online sends the game back
            // to the splash. DataModelUpdateRequired is then armed before Play, so the next login
            // gets it.
            string log = GameProcess.Run("wait 3", Play, "wait 5", "server fail UnknownError",
                "tap SessionManager.UserExists", "get InfoTestPopupController.title.text",
                "tap InfoTestPopupController.OnRightButton", "get SceneTransitionManager.currentScene",
                "get InitializationManager.instance.CurrentState",
                "server fail DataModelUpdateRequired", Play, "wait 3", "get SceneTransitionManager.currentScene", "quit");
            Assert.Contains("[get] InfoTestPopupController.title.text = Out of sync", log);
            Assert.Contains("[get] SceneTransitionManager.currentScene = SplashScene", log);
            Assert.Contains("[get] InitializationManager.instance.CurrentState = BootReady", log);
            // The login answered DataModelUpdateRequired: the model is downloaded, then the login sent again.
            string update = log.Substring(log.IndexOf("/session/login: DataModelUpdateRequired", StringComparison.Ordinal));
            Assert.Contains("[server] GET /datamodel.json", update);
            // Ordinal positions in the cut log prove the order: the data model is reported current
            // before the retried login succeeds.
            Assert.True(update.IndexOf("DataModelFile: data model version 1 is current", StringComparison.Ordinal)
                < update.IndexOf("[server] /session/login: ok (returning player", StringComparison.Ordinal));
            // This get is searched only in the part after the update, so it is the second
            // session's scene.
            Assert.Contains("[get] SceneTransitionManager.currentScene = WorldMapScene", update);
        }

        [Fact]
        public void TheSplashLinksFacebookAndTheNextLoginCarriesIt()
        {
            // Back on the splash with a profile (after a restart), the Facebook button signs in.
            string log = GameProcess.Run("wait 3", Play, "wait 5", "server fail UnknownError",
                "tap SessionManager.UserExists", "tap InfoTestPopupController.OnRightButton",
                "tap SplashSceneController.FacebookClickHandler", "wait 1",
                "get SplashSceneController.facebookButtonText.text", "get InfoTestPopupController.title.text",
                "tap InfoTestPopupController.OnRightButton", Play, "wait 3", "get UserProfileManager.instance.userProfile.basicUserData.fbId", "quit");
            Assert.Contains("FB.Login: logged in as local test user", log);
            Assert.Contains("[get] SplashSceneController.facebookButtonText.text = DISCONNECT", log);
            // Linking shows the Link account popup. Its right button is tapped before Play goes
            // online again.
            Assert.Contains("[get] InfoTestPopupController.title.text = Link account", log);
            // The second session, s2, is logged as carrying the Facebook link.
            Assert.Contains("with Facebook, session s2)", log);
            // The server keeps the link: the profile it answers names the Facebook user.
            Assert.Equal("100000000000001", GameProcess.Value(log, "UserProfileManager.instance.userProfile.basicUserData.fbId"));
        }

        [Fact]
        public void TheFirstSessionOfTheDayGetsTheDailyBonusIntoTheProfile()
        {
            // The save tap comes before the coins are read, so the value read is the one held
            // after the daily login's rewards.
            string log = GameProcess.Run("wait 3", Play, "wait 2", "tap UserProfileManager.instance.SaveCurrentUserCoinsAmount",
                "get UserProfileManager.instance.cachedUserCoins", "get DailyBonusPopupController.dailyModel.dailyInfo.rewardAmount", "quit");
            Assert.Contains("[server] /user/dailyLogin: ok (day 1, 1 in a row: DR_COINS_100, CLB_1)", log);
            Assert.Contains("[scene] loaded DailyLoginPopup", log);
            // 500 starting coins, 100 of the day's reward and 50 of the first login in a row.
            Assert.Contains("[get] UserProfileManager.instance.cachedUserCoins = 650", log);
            // The popup's model reports a reward amount of 1. This is read apart from the coin
            // total above.
            Assert.Contains("[get] DailyBonusPopupController.dailyModel.dailyInfo.rewardAmount = 1", log);
        }
    }
}
