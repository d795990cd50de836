/*
 * Back-button confirmation popup. Each time it is enabled it checks whether a LevelManager
 * instance exists. That choice decides between a minigame-quit prompt and an app-quit prompt, and
 * it is stored. The OK button then acts on the stored choice rather than checking again, so it
 * always matches the text the player saw.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageBackbuttonPopUpLogic : MonoBehaviour
{
    public Text title;
    public Text message;

    /// <summary>
    /// Set in OnEnable, so OnOkButton follows the prompt that was actually shown even if the
    /// LevelManager instance changes while the popup is open.
    /// </summary>
    private bool instanceInGameplay;
	
	void OnEnable () 
	{
        string titleStr;
        string messageStr;

        if (DisposableSingleton<LevelManager>.instance != null)
        {
            instanceInGameplay = true;
            titleStr = Singleton<AppLocalization>.instance.Get("minigame_quit_title");
            messageStr = Singleton<AppLocalization>.instance.Get("minigame_quit_message");
        }
        else 
        {
            instanceInGameplay = false;
            titleStr = Singleton<AppLocalization>.instance.Get("quitApp_title");
            messageStr = Singleton<AppLocalization>.instance.Get("quitApp_message");
        }

        title.text = titleStr;
        message.text = messageStr;
	}

    public void OnCancelButton()
    {
        gameObject.SetActive(false);
    }

    public void OnOkButton()
    {
        if (instanceInGameplay)
        {
            // Surrender happens only while the level is running: it flags the report, kills the
            // hero tower and resumes real time. In any other status the tutorial is hidden and the
            // popup closes without ending the level.
            if (DisposableSingleton<LevelManager>.instance.status == LevelManager.LevelStatus.STARTED)
            {
                DisposableSingleton<MinigameManager>.instance.minigameReportGatherer.isSurrender = true;
                DisposableSingleton<LevelManager>.instance.heroPlayer.tower.Die();
                Singleton<MiniGameRealTime>.instance.ResumeTime();
            }

            Singleton<TutorialManager>.instance.ForceTutorialHide();
            gameObject.SetActive(false);
        }
        else 
        {
            QuitUtility.Quit();
        }
    }
}
