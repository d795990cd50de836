/*
 * Each test runs a command script in one game run and checks the log for the trunk services: scene
 * loads and unloads, back history, popup counts, and the show and hide states of the curtain,
 * spinner and loading indicator. It also checks audio plays and the preferences file. Gets placed
 * between taps read state at that moment. The asserts look for each expected line anywhere in the
 * log, so they check values but not their order. The audio test runs twice in one data folder, so
 * that the second run starts with the settings the first one stored.
 */
using System.IO;
using Xunit;

namespace Game.Tests
{
    // The trunk's shared services: scene transitions and back, popups, curtain, spinner,
    // loading indicator, audio and the stored settings.
    public class TrunkTests
    {
        [Fact]
        public void ScenesLoadKeepTheirHistoryAndEscapeGoesBackThenOffersToQuit()
        {
            // The quit popup's test button leads to the main menu once the popup is closed.
            string log = GameProcess.Run("wait 3", "key Escape", "tap InfoTestPopupController.GotoMainMenu",
                "tap InfoTestPopupController.OnLeftButton", "tap MainMenuSceneController.GoToDeck",
                "get SceneTransitionManager.currentScene", "key Escape", "get SceneTransitionManager.currentScene",
                "get PopupManager.TotalPopupCount", "key Escape", "get InfoTestPopupController.title.text", "quit");
            Assert.Contains("[scene] loaded MainMenuScene", log);
            Assert.Contains("[get] SceneTransitionManager.currentScene = DeckScene", log);
            // The going-back message shows that the deck scene's previous scene is the main menu.
            Assert.Contains("Transition going back! , actualSceneModel: DeckScene, nextModel.preScene: MainMenuScene", log);
            Assert.Contains("[scene] unloaded DeckScene", log);
            Assert.Contains("[get] SceneTransitionManager.currentScene = MainMenuScene", log);
            Assert.Contains("[get] PopupManager.TotalPopupCount = 0", log);
            // The main menu starts a new history, so Escape there offers to quit.
            Assert.Contains("[get] InfoTestPopupController.title.text = Quit game", log);
        }

        [Fact]
        public void PopupsStackAndCloseAndTheCurtainSpinnerAndLoadingIndicatorShowAndHide()
        {
            // Escape and then ConfirmQuitApplication stack a second quit popup, so two are counted
            // with one of them active. The left button closes one and Escape closes the other.
            string log = GameProcess.Run("wait 3", "key Escape", "tap SceneTransitionManager.ConfirmQuitApplication",
                "get PopupManager.TotalPopupCount", "get PopupManager.ActivePopupCount",
                "tap InfoTestPopupController.OnLeftButton", "get PopupManager.TotalPopupCount",
                "get InfoTestPopupController.rightLabel.text", "key Escape", "get PopupManager.TotalPopupCount",
                "tap CurtainManager.Show", "get CurtainManager.instance.curtainStatus",
                "tap CurtainManager.Hide", "wait 3", "get CurtainManager.instance.curtainStatus",
                "get SingletonManager.gameObject.activeSelf",
                "tap SpinnerManager.instance.Hide", "get SpinnerManager.instance.controller.spinner.activeSelf",
                "tap SpinnerManager.Show", "get SpinnerManager.instance.controller.spinner.activeSelf",
                "tap LoadingManager.Show", "get LoadingManager.instance.container.activeSelf",
                "tap LoadingManager.Hide", "get LoadingManager.instance.container.activeSelf",
                "key Escape", "tap InfoTestPopupController.OnRightButton", "wait 1", "get PopupManager.TotalPopupCount");
            Assert.Contains("[get] PopupManager.TotalPopupCount = 2", log);
            Assert.Contains("[get] PopupManager.ActivePopupCount = 1", log);
            // Each count only has to appear somewhere in the log, so these checks do not prove the
            // order of 2, 1 and 0.
            Assert.Contains("[get] PopupManager.TotalPopupCount = 1", log);
            Assert.Contains("[get] InfoTestPopupController.rightLabel.text = OK", log);
            Assert.Contains("[get] PopupManager.TotalPopupCount = 0", log);
            Assert.Contains("[get] CurtainManager.instance.curtainStatus = SHOWN", log);
            Assert.Contains("[get] CurtainManager.instance.curtainStatus = HIDDEN", log);
            // Hiding the curtain's versus screen leaves the singletons' object on.
            Assert.Contains("[get] SingletonManager.gameObject.activeSelf = True", log);
            Assert.Contains("[get] SpinnerManager.instance.controller.spinner.activeSelf = True", log);
            Assert.Contains("[get] SpinnerManager.instance.controller.spinner.activeSelf = False", log);
            Assert.Contains("[get] LoadingManager.instance.container.activeSelf = True", log);
            Assert.Contains("[get] LoadingManager.instance.container.activeSelf = False", log);
            // The quit popup's OK quits the game.
            Assert.Contains("[Quit]", log);
        }

        [Fact]
        public void MusicAndSoundsPlayAndTurnedOffStayOffOnTheNextStart()
        {
            // Both runs use one data folder, so the second finds the preferences file the first
            // one wrote.
            string data = GameProcess.NewDataFolder();
            string log = GameProcess.RunIn(data, "wait 3", "tap SplashSceneController.PlayButtonHandler",
                "tap AudioManager.SetMusicAllowed", "tap AudioManager.SetSFXAllowed", "quit");
            Assert.Contains("[audio] play music_splash", log);
            Assert.Contains("[audio] play click_ok", log);
            // The stored setting is read straight from the key-value file in the data folder.
            Assert.Contains("MusicAllowed=False", File.ReadAllText(Path.Combine(data, "kvs_PREFERENCES.txt")));

            string again = GameProcess.RunIn(data, "wait 3", "tap SplashSceneController.PlayButtonHandler", "quit");
            Assert.Contains("[input] tap SplashSceneController.PlayButtonHandler", again);
            // The logged tap shows the button was pressed, so the absence of audio lines comes
            // from the stored settings and not from a missed tap.
            Assert.DoesNotContain("[audio] play", again);
        }
    }
}
