/*
 * Builds and refreshes the season section of the world map. The stadium, stage pill and missions
 * button prefabs are instantiated once under their parent transforms, and the stadium and missions
 * positions are stored in WorldMapUIManager. ConfigureSeason looks up the chunk's season and
 * either marks it past, or, for a running season, activates the pill, stadium and missions button
 * and returns the pill's y. Otherwise it returns int.MinValue. For seasons that have not ended, a
 * coroutine waits until the next start or end, capped at an hour, and calls ConfigureSeason again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SeasonChunkController : MonoBehaviour {

    private const int SECS_PER_MINUTE = 60;
    private const int MILLS_PER_SEC = 1000;
    private const int SAFETY_SECS = 5;
    private const int MINS_LIMIT_TO_UPDATE = 60;

    /// <summary>
    /// Guards InstantiateElements so that repeated ConfigureSeason calls from the timer reuse the
    /// first set of objects instead of creating more.
    /// </summary>
    private bool elementsInstantiated = false;

    private string _completeChunkId;
    public string completeChunkId {
        get { return _completeChunkId; }
        set { _completeChunkId = value; }
    }

    public GameObject stadiumPrefab;
    public GameObject podiumPrefab;
    public GameObject stagePillPrefab;
    public GameObject missionsPrefab;

    public Transform stadiumParentTransform;
    public Transform podiumParentTransform;
    public Transform stagePillParentTransform;
    public Transform missionsParentTransform;

    private StadiumStageController stadiumController;
   
    private MissionsButtonController missionsButtonController;

    private SeasonStageController seasonStagePill;

    private Coroutine updateStatusCR;

    private void InstantiateElements() {
        if (elementsInstantiated) {
            return;
        }

        elementsInstantiated = true;

        GameObject stadiumObject = Instantiate(stadiumPrefab);
        stadiumObject.transform.SetParent(stadiumParentTransform);
        stadiumObject.transform.localScale = Vector3.one;
        stadiumObject.transform.localPosition = Vector3.zero;
        stadiumController = stadiumObject.GetComponent<StadiumStageController>();
        stadiumObject.SetActive(false);
        // Store in the manager the position of this prefab for the missions tutorial
        WorldMapUIManager.instance.stadiumPosition = stadiumObject.transform.position;

        GameObject stageObject = Instantiate(stagePillPrefab);
        stageObject.transform.SetParent(stagePillParentTransform);
        stageObject.transform.localScale = Vector3.one;
        stageObject.transform.localPosition = Vector3.zero;
        seasonStagePill = stageObject.GetComponent<SeasonStageController>();
        // The stage pill is activated again by its ConfigureSeasonStatus calls, while the missions
        // object is left active.
        stageObject.SetActive(false);

        GameObject missionObject = Instantiate(missionsPrefab);
        missionObject.transform.SetParent(missionsParentTransform);
        missionObject.transform.localScale = Vector3.one;
        missionObject.transform.localPosition = Vector3.zero;
        missionsButtonController = missionObject.GetComponent<MissionsButtonController>();
        // Store in the manager the position of this prefab for the missions tutorial
        WorldMapUIManager.instance.missionsButtonPosition = missionObject.transform.position;
    }

    public int ConfigureSeason() {
        InstantiateElements();

        int maxHeight = int.MinValue;

        // A stage pill prefab without a SeasonStageController leaves this null, and the chunk then
        // reports no height.
        if (seasonStagePill == null){
            return maxHeight;
        }
        
        // Every chunk uses its first stage id: the chunk id minus its last three characters, plus
        // "S01".
        string stageid = completeChunkId.Substring(0, completeChunkId.Length - 3) + "S01";
        Log.Debug("Area id. " + completeChunkId + " Stage id. " + stageid);

        SeasonDM outSeasonData = null;
        if (ClientDataModel.current.seasonsDM.TryGetValue(stageid, out outSeasonData)) {
            Log.Debug("outSeasonData : " + outSeasonData.seasonId);

            Log.Debug("startDateSt   : " + outSeasonData.startDate + " endDateSt: " + outSeasonData.endDate);

            long startDate = TimeUtility.StringToMillisecondsTs(outSeasonData.startDate);
            long endDate = TimeUtility.StringToMillisecondsTs(outSeasonData.endDate);

            // An ended season gets the past status and no timer, so it is not refreshed again.
            if (endDate <= TimeUtility.ServerTs) {
                seasonStagePill.ConfigureSeasonStatusPast();
            } else {
                //if the season is in the future dont configure anything
                float nextContentUpdateMsRemainingTime = -1.0f;

                if ((startDate <= TimeUtility.ServerTs) && (TimeUtility.ServerTs < endDate)) {
                    seasonStagePill.CreateSeason(outSeasonData);
                    seasonStagePill.ConfigureSeasonStatusAvailable();
                    stadiumController.ConfigureActiveSeason();
                    maxHeight = (int)seasonStagePill.transform.position.y;

                    long remainingMs = endDate - TimeUtility.ServerTs;
                    // Integer division truncates to whole minutes before the float assignment:
                    // 150000 ms remaining gives 150 seconds, then 2 minutes.
                    nextContentUpdateMsRemainingTime = remainingMs / MILLS_PER_SEC / SECS_PER_MINUTE;

                    //Asign onClick delegate in order to respond when the user touches the UI
                    stadiumController.AssignOnClickDelegate(WorldMapUIManager.instance.ClickOnStage);
                    if (missionsButtonController != null) {
                        missionsButtonController.Init(WorldMapUIManager.instance.ShowCurrentMissionsChapter);
                    } else {
                        Log.Error("missionsButtonController not found on WorldMap?!?!");
                    }
                } else if (TimeUtility.ServerTs < startDate) {
                    long remainingMs = startDate - TimeUtility.ServerTs;
                    nextContentUpdateMsRemainingTime = remainingMs / MILLS_PER_SEC / SECS_PER_MINUTE;
                }

                // Capping at 60 minutes makes long seasons re-check at least hourly; for example,
                // 500 remaining minutes becomes 60.
                nextContentUpdateMsRemainingTime = (nextContentUpdateMsRemainingTime < MINS_LIMIT_TO_UPDATE) ? nextContentUpdateMsRemainingTime : MINS_LIMIT_TO_UPDATE;
                updateStatusCR = StartCoroutine(UpdateStatusTimer(nextContentUpdateMsRemainingTime));
            }
        }

        return maxHeight;
    }

    /// <summary>
    /// Waits the given minutes plus five seconds (a value of 2 waits 125 seconds), then reruns
    /// ConfigureSeason, which starts the next timer; a negative value ends the chain.
    /// </summary>
    IEnumerator UpdateStatusTimer(float mins) {

        if (mins < 0) {
            Log.Warning("Error: Remaining time for SeasonChunkUpdate is invalid");
            yield break;
        }

        // recreate chunk when time ends
        yield return new UnityEngine.WaitForSeconds((mins * SECS_PER_MINUTE) + SAFETY_SECS);
        ConfigureSeason();
    }

    /// <summary>
    /// Stops only the most recently started timer, which is the one held in updateStatusCR.
    /// </summary>
    public void OnDestroy() {
        if (updateStatusCR != null) {
            StopCoroutine(updateStatusCR);
        }
    }

}
