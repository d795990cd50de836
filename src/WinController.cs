/*
 * Runs the victory sequence, from the win screen to the next scene. OnEnable starts two
 * coroutines: OnEnableCoroutine waits for any win dialog messages, then shows the win message and
 * cycles three fireworks, while PlayFanfareMusic waits for the afterBattleMsgesDone flag that the
 * first one sets. Clicked, called by a tap or by AutoClickCR after five seconds, starts
 * TransitionCoroutine once. That coroutine reports the battle end to the server, computes the
 * reward deltas and shows loot and rank-ups. It then waits for another click after
 * rewardScreenReady before loading the next scene for the game type.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class WinController : MonoBehaviour {

    public GameObject winMessage;
    public GameObject fireworks;
    public GameObject fireworks1;
    public GameObject fireworks2;
    public GameObject fireworks3;
    public GameObject skipButtonArea;
    public GameObject hideableGO;

    /// <summary>
    /// Seconds the win message stays up before AutoClickCR advances without a tap.
    /// </summary>
    private float resultMessageDuration = 5f;
    private float initialTime;
    /// <summary>
    /// clicked is set by the first Clicked call and finalClick by a later one once
    /// rewardScreenReady is true, which splits taps between starting the transition and leaving the
    /// reward screen.
    /// </summary>
    private bool clicked;
    private bool finalClick;
    private bool afterBattleMsgesDone;
    private bool rewardScreenReady;

    void OnEnable() {
        StartCoroutine(OnEnableCoroutine());
        StartCoroutine(PlayFanfareMusic());

        GameObject entities = GameObject.Find("Entities");
        // Each enable shifts the object named Entities by -1 on z, so repeated enables add up.
        entities.transform.localPosition += new Vector3(0, 0, -1f);
    }

    void SetupFireworks() {
        fireworks.SetActive(true);

        fireworks1.SetActive(false);
        fireworks2.SetActive(false);
        fireworks3.SetActive(false);

        // Positions are offsets to the left of the enemy tower: with the tower at x = 2000, the
        // three fireworks sit at 1600, 1000 and 300 and keep their y and z.
        float x = DisposableSingleton<LevelManager>.instance.enemyPlayer.tower.gameObject.transform.position.x - 400f;

        fireworks1.transform.position = new Vector3(x, fireworks1.transform.position.y, fireworks1.transform.position.z);
        fireworks2.transform.position = new Vector3(x - 600f, fireworks2.transform.position.y, fireworks2.transform.position.z);
        fireworks3.transform.position = new Vector3(x - 1300f, fireworks3.transform.position.y, fireworks3.transform.position.z);
    }

    IEnumerator OnEnableCoroutine() {
        rewardScreenReady = false;
        winMessage.SetActive(false);
        fireworks.SetActive(false);

        if (DisposableSingleton<PveDialogMessageManager>.instance != null) {
            yield return StartCoroutine(DisposableSingleton<PveDialogMessageManager>.instance.ShowWinMessagesRoutine());
        }
        // Releases PlayFanfareMusic, which polls this flag each frame.
        afterBattleMsgesDone = true;

        Singleton<AudioFactory>.instance.PlaySfx("SND1501");

        // Start of the auto-advance timer that AutoClickCR reads.
        initialTime = Time.time;

        //Show 'YOU WIN' screen
        SetupFireworks();
        winMessage.SetActive(true);

        StartCoroutine(AutoClickCR());

        // Cycles the three fireworks one second each, a three-second loop, for as long as the
        // coroutine keeps running.
        while (gameObject != null) {
            fireworks3.SetActive(false);
            fireworks1.SetActive(true);
            yield return new WaitForSeconds(1f);

            fireworks1.SetActive(false);
            fireworks2.SetActive(true);
            yield return new WaitForSeconds(1f);

            fireworks2.SetActive(false);
            fireworks3.SetActive(true);
            yield return new WaitForSeconds(1f);
        }
    }

    private IEnumerator PlayFanfareMusic() {
        while (!afterBattleMsgesDone) {
            yield return null;
        }
        float waitDuration = 0;
        // Without an audio config the fanfare starts as soon as the messages are done; otherwise
        // it waits victorySFXDuration seconds.
        if(ClientDataModel.current.audioConfigDM != null) {
            waitDuration = ClientDataModel.current.audioConfigDM.victorySFXDuration;
        }
        
        yield return new WaitForSeconds(waitDuration);
        DisposableSingleton<LevelManager>.instance.PlayFanfareMusic(true);
    }

    private IEnumerator AutoClickCR() {
        // Ends after more than five seconds or as soon as a tap has set clicked; after a manual
        // tap, the Clicked call below takes the already-clicked branch and, with rewardScreenReady
        // still false, only hides hideableGO.
        while (Time.time - initialTime <= resultMessageDuration && !clicked) {
            yield return null;
        }

        Clicked();
    }

    public void Clicked() {
        // Later calls end the reward screen only once rewardScreenReady is set, and each one hides
        // hideableGO if it is active.
        if (clicked) {
            if (rewardScreenReady) {
                finalClick = true;
            }
            if (hideableGO != null && hideableGO.activeInHierarchy) {
                hideableGO.SetActive(false);
            }
        } else {
            // The first call hides the skip area until the rewards are shown and starts the
            // transition exactly once.
            clicked = true;
            skipButtonArea.SetActive(false);
            StartCoroutine(TransitionCoroutine());
        }
    }

    private IEnumerator TransitionCoroutine() {
        // Set by the server callback; it is local because the callback lambdas capture it.
        bool serverAnswerReady = false;
        Singleton<UserProfileManager>.instance.userProfile.lastPlayerLevel = DisposableSingleton<MinigameManager>.instance.lastHeroLevel;
        PvpPostbattleStats postBattleStats = default(PvpPostbattleStats);
        // Only the PvP callback fills the bonus, so it stays 0 for PvE.
        postBattleStats.winStreakBonusPoint = 0;
        switch (DisposableSingleton<MinigameManager>.instance.gameType) {
            case GameType.PLAYER_VS_WAVE:
                Singleton<SessionManager>.instance.PveEnd(
                    (response) => {
                        serverAnswerReady = true;
                    }, true);
                break;
            case GameType.PLAYER_VS_CPU:
                Singleton<SessionManager>.instance.PvpEnd(
                    (response) => {
                        Singleton<GameStateVariables>.instance.arenaTopRankingUsers = response.payload.ranking;
                        postBattleStats.winStreakBonusPoint = (int) response.payload.bonusArenaPoints;
                        serverAnswerReady = true;
                    }, true);
                break;
        }

        // At least 0.8 s passes before the server answer is checked, even when it arrived earlier.
        yield return new WaitForSeconds(0.8f);

        while (!serverAnswerReady) {
            yield return null;
        }

        int currentCoins = Singleton<UserProfileManager>.instance.userProfile.GetCurrencyCoinsAmount();
        // Coins gained since the cached amount, with coins spent on powers not counted as lost;
        // removing loot rewards leaves the stage's own coins: cached 1000, spent 100 and now 1200
        // gives a delta of 300, and 50 from loots leaves 250.
        int deltaCoins = currentCoins - (Singleton<UserProfileManager>.instance.cachedUserCoins - Singleton<UserProfileManager>.instance.coinsSpentOnPowers);
        int coinsEarnedByStage = deltaCoins - DisposableSingleton<LootManager>.instance.coinsByLootsRewards;
        DisposableSingleton<MinigameManager>.instance.minigameReportGatherer.earnedCoins = coinsEarnedByStage;
        Log.Debug("CurrentCoins: " + currentCoins + ", cachedCoins: " + Singleton<UserProfileManager>.instance.cachedUserCoins + ", coinsEarnedByStage: " + coinsEarnedByStage);

        DisposableSingleton<PostBattleScreenManager>.instance.heroStatsController.ConfigureIcons();
        postBattleStats.playerXpEarned = Singleton<UserProfileManager>.instance.userProfile.basicUserData.exp - DisposableSingleton<MinigameManager>.instance.lastHeroExpAmount;
        postBattleStats.coinsEarned = coinsEarnedByStage;
        // Arena points gained, minus the win-streak bonus that is reported separately: going from
        // 1000 to 1060 with a bonus of 10 gives 50.
        postBattleStats.pointsEarned = (int)(Singleton<UserProfileManager>.instance.userProfile.basicUserData.arenaPoints - Singleton<GameStateVariables>.instance.lastPlayerArenaPoints) - postBattleStats.winStreakBonusPoint;
        postBattleStats.arenaTokens = Singleton<UserProfileManager>.instance.userProfile.GetCurrencyTokenAmount() - DisposableSingleton<MinigameManager>.instance.lastArenaTokens;

        yield return StartCoroutine(DisposableSingleton<PostBattleScreenManager>.instance.ShowLootsResults(true, postBattleStats));

        yield return StartCoroutine(DisposableSingleton<PostBattleScreenManager>.instance.heroStatsController.ShowHeroRankUps());

        yield return new WaitForSeconds(0.5f);

        DisposableSingleton<PostBattleScreenManager>.instance.resultsController.tapToContinueText.gameObject.SetActive(true);
        skipButtonArea.SetActive(true);
        // From here on, a Clicked call sets finalClick and leaves the reward screen.
        rewardScreenReady = true;
        while (!finalClick) {
            yield return null;
        }
        Singleton<AudioFactory>.instance.PlaySfx("SND1120");

        DisposableSingleton<MinigameManager>.instance.ReportAnalytics();

        yield return StartCoroutine(Singleton<CurtainManager>.instance.controller.ShowLoadingCurtainCoroutineNew(false, false));

        switch (DisposableSingleton<MinigameManager>.instance.gameType) {
            case GameType.PLAYER_VS_WAVE:
                MissionMapSceneController.MissionMapSceneModel missionMapModel = new MissionMapSceneController.MissionMapSceneModel();
                PveStageDataDM stageDataDM = Singleton<MissionProgressManager>.instance.currentStagePrebattleData;
                System.Action GoToLastChapter = () => {
                    missionMapModel.pveSelectedChapter = Singleton<MissionProgressManager>.instance.GetLastChapterPlayed();
                    Singleton<SceneTransitionManager>.instance.GoToScene(missionMapModel, SceneRegistry.MissionMapScene);
                };

                // After a chapter's last stage, the chapter unlocked by this stage has its comic
                // shown first if it has one and its id is not yet in COMIC storage; every other
                // case returns to the mission map of the last chapter played.
                if (stageDataDM.isLastStage) {
                    // FirstOrDefault gives null when no chapter is unlocked by this stage.
                    PveChapterDM nextChapter = ClientDataModel.current.pveChaptersDM.Values.Where(i => i.unlock_pveStageDataId == stageDataDM.pveStageDataId).FirstOrDefault();
                    if (nextChapter != null) {
                        KeyValueStorage storage = KeyValueStorage.Instance(KeyValueStorage.Storage.COMIC);
                        if (!string.IsNullOrEmpty(nextChapter.comicPath) && !storage.Contains(nextChapter.chapterId)) {
                            ComicSceneController.Model comicSceneModel = new ComicSceneController.Model() {
                                chapterDM = nextChapter
                            };
                            Singleton<SceneTransitionManager>.instance.GoToScene(comicSceneModel, SceneRegistry.ComicScene);
                        } else {
                            GoToLastChapter();
                        }
                    } else {
                        GoToLastChapter();
                    }
                } else {
                    // Load default map and chapter
                    GoToLastChapter();
                }
                break;
            case GameType.PLAYER_VS_CPU:
                // PvP returns to the world map with the profile shown, passing the level and
                // experience that MinigameManager recorded and that served as the baseline for the
                // deltas above.
                WorldMapSceneController.WorldmapSceneModel sm = new WorldMapSceneController.WorldmapSceneModel();
                sm.showUserProfile = true;
                sm.lastPlayerExpAmount = DisposableSingleton<MinigameManager>.instance.lastHeroExpAmount;
                sm.lastPlayerLevel = DisposableSingleton<MinigameManager>.instance.lastHeroLevel;
                Singleton<SceneTransitionManager>.instance.GoToScene(sm, SceneRegistry.WorldMapScene);
                break;
        }
    }
}
