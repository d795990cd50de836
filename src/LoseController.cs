/*
 * Runs the defeat screen. On enable it plays the defeat messages, fades in the background and lose
 * message, and schedules the fanfare music and an automatic click after five seconds. The first
 * click, by the user or the timer, starts TransitionCoroutine. That coroutine reports the battle
 * end to the session, fades out, computes the post-battle stats and plays the loot and hero
 * animations through PostBattleScreenManager. It then waits for a later click before loading the
 * next scene. The flags clicked, rewardScreenReady and finalClick carry state between Clicked and
 * the coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using ZallaNex;
using UnityEngine;
using UnityEngine.UI;

public class LoseController : MonoBehaviour
{
    public GameObject loseMessage;
    public GameObject skipButtonArea;
    public GameObject hideableGO;
    public Text tapToContinueObj;
    /// <summary>
    /// Seconds after the background fade starts before the screen advances without input.
    /// </summary>
    float resultMessageDuration = 5f;
    bool clicked = false;
    bool finalClick = false;

    /// <summary>
    /// Set once the defeat messages finish; PlayFanfareMusic waits on it.
    /// </summary>
    private bool afterBattleMsgesDone = false;
    private float initialTime = 0f;

    bool rewardScreenReady = false;

    private const float bgTransitionTime = 1.0f;
    public Image backgroundImage;

    private void OnEnable()
    {
        StartCoroutine(OnEnableCoroutine());
        // Both routines start together, and the music routine polls the flag set by the intro
        // routine.
        StartCoroutine(PlayFanfareMusic());
    }

    IEnumerator OnEnableCoroutine()
    {
        tapToContinueObj.gameObject.SetActive(false);
        rewardScreenReady = false;
        loseMessage.SetActive(false);
        backgroundImage.gameObject.SetActive(false);

        yield return StartCoroutine(PveDialogMessageManager.instance.ShowDefeatedMessagesRoutine());

        afterBattleMsgesDone = true;

        AudioFactory.instance.PlaySfx("SND1502");

        backgroundImage.gameObject.SetActive(true);
        loseMessage.SetActive(true);

        // Timer origin for AutoClickCR is taken before the fade, so the fade counts toward the
        // five seconds.
        initialTime = Time.time;
        
        float transitionDuration = 0;
        // Alpha rises from 0 to 1 over bgTransitionTime while the RGB values stay as they were.
        backgroundImage.color = new Color(backgroundImage.color.r, backgroundImage.color.g, backgroundImage.color.b, 0);
        while (transitionDuration < bgTransitionTime)
        {
            transitionDuration += Time.deltaTime;
            backgroundImage.color = new Color(backgroundImage.color.r, backgroundImage.color.g, backgroundImage.color.b, transitionDuration / bgTransitionTime);
            yield return null;
        }

        StartCoroutine(AutoClickCR());
    }

    IEnumerator PlayFanfareMusic()
    {
        while (!afterBattleMsgesDone)
        {
            yield return null;
        }
        float waitDuration = 0f;
        if (ClientDataModel.current.audioConfigDM != null)
        {
            // Without an audio config, the fanfare starts right after the messages.
            waitDuration = ClientDataModel.current.audioConfigDM.defeatSFXDuration;
        }
        yield return new WaitForSeconds(waitDuration);
        LevelManager.instance.PlayFanfareMusic(false);
    }

    private IEnumerator AutoClickCR()
    {
        // Exits early if the user already clicked, and Clicked then takes the already-clicked
        // branch.
        while (Time.time - initialTime < resultMessageDuration && !clicked)
        {
            yield return null;
        }

        Clicked();
    }

    public void Clicked()
    {
        // Later clicks only matter once the reward screen is ready, where they end the wait in
        // TransitionCoroutine; each also hides hideableGO if it is shown.
        if (clicked == true)
        {
            if (rewardScreenReady)
            {
                finalClick = true;
            }

            if ((hideableGO != null) && hideableGO.activeInHierarchy)
            {
                hideableGO.SetActive(false);
            }
        }
        else
        {
            clicked = true;

            skipButtonArea.SetActive(false);

            StartCoroutine(TransitionCoroutine());
        }
    }

    IEnumerator TransitionCoroutine()
    {
        // Set from the session callback, and polled each frame below.
        bool serverAnswerReady = false;

        UserProfileManager.instance.userProfile.lastPlayerLevel = MinigameManager.instance.lastHeroLevel;
        PvpPostbattleStats postBattleStats = new PvpPostbattleStats();
        // PvE has no win-streak bonus; for PvP the callback overwrites this before pointsEarned is
        // computed.
        postBattleStats.winStreakBonusPoint = 0;
        switch (MinigameManager.instance.gameType)
        {
            case GameType.PLAYER_VS_WAVE:
                SessionManager.instance.PveEnd((PveEndResponse response) =>
                {
                    serverAnswerReady = true;
                }, false);
                break;
            case GameType.PLAYER_VS_CPU:
                SessionManager.instance.PvpEnd((PvpEndResponse response) =>
                {
                    GameStateVariables.instance.arenaTopRankingUsers = response.payload.ranking;
                    postBattleStats.winStreakBonusPoint = (int)response.payload.bonusArenaPoints;
                    serverAnswerReady = true;
                }, false);
                break;
        }

        // Waiting here also ensures the ranking and bonus from the PvP response are stored before
        // they are used.
        while (!serverAnswerReady)
        {
            yield return null;
        }

        float transitionDuration = bgTransitionTime;
        backgroundImage.color = new Color(backgroundImage.color.r, backgroundImage.color.g, backgroundImage.color.b, 0);
        while (transitionDuration > 0)
        {
            transitionDuration -= Time.deltaTime;
            backgroundImage.color = new Color(backgroundImage.color.r, backgroundImage.color.g, backgroundImage.color.b, transitionDuration / bgTransitionTime);
            yield return null;
        }

        loseMessage.SetActive(false);

        int currentCoins = UserProfileManager.instance.userProfile.GetCurrencyCoinsAmount();
        // Coins spent on powers are added back so spending does not count as a loss. For example,
        // cached 1000, spent 200 and current 950 give 950 - 800 = 150.
        int deltaCoins = currentCoins - (UserProfileManager.instance.cachedUserCoins - UserProfileManager.instance.coinsSpentOnPowers);
        int coinsEarnedByStage = deltaCoins;
        MinigameManager.instance.minigameReportGatherer.earnedCoins = coinsEarnedByStage;
        Log.Debug("CurrentCoins: " + currentCoins + ", cachedCoins: " + UserProfileManager.instance.cachedUserCoins + ", coinsEarnedByStage: " + coinsEarnedByStage);

        // Must precede ShowHeroRankUps, which animates only the slots this call registers.
        PostBattleScreenManager.instance.heroStatsController.ConfigureIcons();

        postBattleStats.playerXpEarned = UserProfileManager.instance.userProfile.basicUserData.exp - MinigameManager.instance.lastHeroExpAmount;
        postBattleStats.coinsEarned = coinsEarnedByStage;
        // The win-streak bonus is subtracted so pointsEarned holds only the match points; for
        // example, 30 gained with a 10 bonus gives 20.
        postBattleStats.pointsEarned = (int)(UserProfileManager.instance.userProfile.basicUserData.arenaPoints - GameStateVariables.instance.lastPlayerArenaPoints) - postBattleStats.winStreakBonusPoint;
        postBattleStats.arenaTokens = UserProfileManager.instance.userProfile.GetCurrencyTokenAmount() - MinigameManager.instance.lastArenaTokens;

        yield return StartCoroutine(PostBattleScreenManager.instance.ShowLootsResults(false, postBattleStats));

        yield return StartCoroutine(PostBattleScreenManager.instance.heroStatsController.ShowHeroRankUps());

        yield return new WaitForSeconds(0.5f);

        PostBattleScreenManager.instance.resultsController.tapToContinueText.gameObject.SetActive(true);
        skipButtonArea.SetActive(true);
        tapToContinueObj.gameObject.SetActive(true);
        // From now on, Clicked sets finalClick.
        rewardScreenReady = true;

        while (!finalClick)
        {
            yield return null;
        }

        AudioFactory.instance.PlaySfx("SND1120");

        MinigameManager.instance.ReportAnalytics();

        yield return StartCoroutine(CurtainManager.instance.controller.ShowLoadingCurtainCoroutineNew(false, false));
        // The destination scene follows the game type; PvP also passes the pre-battle hero level
        // and experience to the world map scene model.
        switch (MinigameManager.instance.gameType)
        {
            case GameType.PLAYER_VS_WAVE:
                var missionMapModel = new MissionMapSceneController.MissionMapSceneModel();
                missionMapModel.pveSelectedChapter = MissionProgressManager.instance.GetLastChapterPlayed();
                SceneTransitionManager.instance.GoToScene(missionMapModel, SceneRegistry.MissionMapScene);
                break;
            case GameType.PLAYER_VS_CPU:
                var sm = new WorldMapSceneController.WorldmapSceneModel();
                sm.showUserProfile = true;
                sm.lastPlayerExpAmount = MinigameManager.instance.lastHeroExpAmount;
                sm.lastPlayerLevel = MinigameManager.instance.lastHeroLevel;
                SceneTransitionManager.instance.GoToScene(sm, SceneRegistry.WorldMapScene);
                break;
        }
    }
}
