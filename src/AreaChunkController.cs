/*
 * Finds the height of the next stage to play within one area chunk. For each stage slot it builds
 * a stage id from the chunk id and the slot index, then looks it up in the client data model. It
 * checks that stage against the user's completed progress. It returns the y of the first slot
 * whose stage is not yet completed but whose required stage is completed (or is "-"), or
 * int.MinValue when no slot qualifies.
 */
using System.Collections.Generic;
using UnityEngine;

/*
 * This class represents a group of chunks to draw a big tile in the background
 */
public class AreaChunkController : MonoBehaviour {

    public string completeChunkId;
    public Transform[] stages;
    private int stagesPerChunk = 5;

    public int ConfigureStages()
    {
        int maxHeight = int.MinValue;
        Dictionary<string, ProgressCompleted> completedStages = Singleton<UserProfileManager>.instance.userProfile.progressCompleted;
        string nextStage = string.Empty;
        for (int i = 0; i < stages.Length; i++)
        {
            if (stages[i] == null)
                continue;

            int currentAreaId = int.Parse(completeChunkId.Substring(7));
            // Slots are numbered across areas. With area 2 and five stages per chunk, slot i=0
            // gives stage 6, which is padded to "06" and appended after "S" to the chunk id minus
            // its last three characters.
            int stageIndex = ((currentAreaId - 1) * stagesPerChunk) + (i + 1);
            string stageStr = stageIndex < 10 ? "0" + stageIndex : stageIndex.ToString();
            string stageid = completeChunkId.Substring(0, completeChunkId.Length - 3) + "S"+stageStr;
            Log.Debug("Area id. " + completeChunkId + " Stage id. " + stageid);

            StageDM outStageData = null;
            if (ClientDataModel.current.stagesDM.TryGetValue(stageid, out outStageData))
            {
                Log.Debug("outStageData :  " + outStageData.stageId + ", nextStage: " + nextStage);
                ProgressCompleted stageData = null;
                if (completedStages.TryGetValue(outStageData.stageId, out stageData))
                {
                    continue;
                }
                else if (completedStages.ContainsKey(outStageData.stageIdRequired) || outStageData.stageIdRequired.Equals("-"))
                {
                    if (maxHeight == int.MinValue)
                    {
                        maxHeight = (int)stages[i].transform.position.y;
                    }
                }

            }

        }

        return maxHeight;
    }

}
