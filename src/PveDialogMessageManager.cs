/*
 * Loads the begin, win and defeat dialog sets for the current stage and plays each set on demand
 * in a dialog prefab, pausing the minigame clock while a set is shown. Init must finish before the
 * Show routines run, because they read the queues that Init fills. Init fills them only when the
 * stage status is Unlocked, so other stages show no dialogs. OnBackbuttonEvent forwards back
 * presses to the dialog that is open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class PveDialogMessageManager : DisposableSingleton<PveDialogMessageManager>
{
    public GameObject pveDialogPrefab;
    public Transform minigameUiMiddleObject;

    /// <summary>
    /// Set only while ShowMessages runs, so that OnBackbuttonEvent can tell whether a dialog is
    /// open.
    /// </summary>
    private PveDialogMessageController currentDialogController;
    private struct DialogMessageData
    {
        public DialogDM dialogData;
        public Texture2DProxy dialogLoadedImageProxy;
    }

    /// <summary>
    /// Each queue holds dialog data with its portrait already loaded, in the order of the set's
    /// dialog ids.
    /// </summary>
    private List<DialogMessageData> beginDialogSetQueue = new List<DialogMessageData>();
    private List<DialogMessageData> winDialogSetQueue = new List<DialogMessageData>();
    private List<DialogMessageData> loseDialogSetQueue = new List<DialogMessageData>();


    public IEnumerator Init()
    {
        // Clearing first lets Init run again without keeping messages from an earlier stage.
        beginDialogSetQueue.Clear();
        winDialogSetQueue.Clear();
        loseDialogSetQueue.Clear();

        // With no stage data, all three queues stay empty and every Show routine returns at once.
        if (MissionProgressManager.instance.currentStageData == null)
        {
            Log.Error("Missing currentLoadedStage data in MissionProgressManager!! This data is set in StageController's ClickOnStage method, check it!");
            yield break;
        }

        if (MissionProgressManager.instance.currentStageStatus == StageStatus.Unlocked)
        {
            PveStageDM stageData = MissionProgressManager.instance.currentStageData;
            yield return StartCoroutine(SetMessagesList(stageData.begin_dialogSetId, beginDialogSetQueue));
            yield return StartCoroutine(SetMessagesList(stageData.win_dialogSetId, winDialogSetQueue));
            yield return StartCoroutine(SetMessagesList(stageData.defeated_dialogSetId, loseDialogSetQueue));
        }
    }


    private IEnumerator SetMessagesList(string dialogSetName, List<DialogMessageData> messagesList)
    {
        // Empty or unknown set ids and unknown dialog ids are skipped, which leaves fewer messages
        // or none.
        if (!string.IsNullOrEmpty(dialogSetName))
        {
            DialogSetDM dialogSet = null;
            if (ClientDataModel.current.dialogSetDM.TryGetValue(dialogSetName, out dialogSet))
            {
                Log.Debug("Configuring PvE dialog set! id: " + dialogSetName);
                for (int i = 0; i < dialogSet.dialogIds.Length; i++)
                {
                    DialogDM dialogData = null;
                    if (ClientDataModel.current.dialogDM.TryGetValue(dialogSet.dialogIds[i], out dialogData))
                    {
                        // Each dialog gets its own Texture2DProxy on the UI object to hold its
                        // portrait. Portraits load one at a time, and each load is awaited before
                        // the next.
                        Texture2DProxy tp = minigameUiMiddleObject.gameObject.AddComponent<Texture2DProxy>();
                        yield return StartCoroutine(tp.ChangeAssetCoroutine(dialogData.portraitAssetPath, dialogData.bundleId));
                        DialogMessageData data;
                        data.dialogData = dialogData;
                        data.dialogLoadedImageProxy = tp;

                        messagesList.Add(data);
                    }
                }
            }
        }
    }


    public IEnumerator ShowBeginMessagesRoutine()
    {
        yield return StartCoroutine(ShowMessages(beginDialogSetQueue));
    }


    public IEnumerator ShowWinMessagesRoutine()
    {
        yield return StartCoroutine(ShowMessages(winDialogSetQueue));
    }


    public IEnumerator ShowDefeatedMessagesRoutine()
    {
        yield return StartCoroutine(ShowMessages(loseDialogSetQueue));
    }


    private IEnumerator ShowMessages(List<DialogMessageData> messagesList)
    {
        if (messagesList.Count == 0)
        {
            yield break;
        }

        // Once the last message is closed, the scale is set to 1 rather than back to its earlier
        // value.
        MiniGameRealTime.instance.timeScale = 0;

        GameObject dialogObject = Instantiate(pveDialogPrefab);
        dialogObject.transform.SetParent(minigameUiMiddleObject);
        // SetParent keeps the world transform, so the local scale is reset to one afterwards.
        dialogObject.transform.localScale = Vector3.one;

        PveDialogMessageController dialogController = dialogObject.GetComponent<PveDialogMessageController>();

        currentDialogController = dialogController;

        for (int i = 0; i < messagesList.Count; i++)
        {
            Log.Debug("Displaying PVE message " + messagesList[i].dialogData.dialogId);
            // Each message must be closed before the next one is configured on the same
            // controller.
            yield return StartCoroutine(dialogController.ConfigureAndShow(messagesList[i].dialogData, messagesList[i].dialogLoadedImageProxy));
        }

        currentDialogController = null;

        Destroy(dialogObject);

        MiniGameRealTime.instance.timeScale = 1;
    }


    /// <summary>
    /// Returns true whenever a dialog is open, which consumes the back press even if Close ignores
    /// it during the delay.
    /// </summary>
    public bool OnBackbuttonEvent()
    {
        if (currentDialogController != null)
        {
            currentDialogController.Close();
            return true;
        }
        return false;
    }
}
