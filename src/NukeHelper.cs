using System;

public static class NukeHelper
{
    private static int? _unlockLevel;
    /// <summary>
    /// Caches the config level on the first successful read. Before the config loads it returns
    /// int.MaxValue without caching, so no player passes the level gate and later reads retry.
    /// </summary>
    public static int unlockLevel
    {
        get
        {
            if (!_unlockLevel.HasValue)
            {
                if (ClientDataModel.current.generalConfigDM != null)
                {
                    _unlockLevel = ClientDataModel.current.generalConfigDM.nukeUnlockLevel;
                } else
                {
                    Log.Error("Trying to access Nuke's unlockLevel under client data model which is not loaded yet! Returning {0}", int.MaxValue);
                    return int.MaxValue;
                }
            }

            return _unlockLevel.Value;
        }
    }

    /// <summary>
    /// With no stage given, only the player level is checked. With a stage, it also needs nukeCost
    /// &gt;= 0 and the stage already completed.
    /// </summary>
    public static bool IsPlayerAbleToNuke(PveStageDataDM pveStageDataDM = null)
    {
        // level of main character must be unlockLevel or greater
        if(Singleton<UserProfileManager>.instance != null 
            && Singleton<UserProfileManager>.instance.userProfile != null
            && Singleton<UserProfileManager>.instance.userProfile.basicUserData != null
            && Singleton<UserProfileManager>.instance.userProfile.basicUserData.level >= unlockLevel)
        {
            if(pveStageDataDM != null)
            {
                // if this stage cannot be nuked
                if (pveStageDataDM.nukeCost < 0)
                    return false;
                
                // this stage must have been completed with any score to be nuked 
                if (!Singleton<MissionProgressManager>.instance.IsStageCompleted(pveStageDataDM))
                    return false;
            }

            return true;
        }

        return false;
    }

    // OnNukeHandler will be called as soon as response payload arrives (in order to update UserProfile). 
    // This happens BEFORE the animation terminates.
    // OnNukeHandler will be called FIRST so that the invoker of method can SkipAnimation (ex: dismiss UI)
    public delegate void OnNukeHandler(string pveStageDataId, Action onFinish);
    public static event OnNukeHandler OnNuke;

    /// <summary>
    /// OnNuke subscribers receive onFinish and must call it for onFinishAnimation to run. Without
    /// subscribers, the callback runs at once with the payload.
    /// </summary>
    public static void NukeStage(PveStageDataDM pveStageDataDM, Action<PveNukeResponseObject> onFinishAnimation)
    {
        Action<PveNukeResponse> onNukeResponse = (response) =>
        {
            if (OnNuke != null)
            {
                Action onFinish = () =>
                {
                    onFinishAnimation(response.payload);
                };

                // Every subscriber gets the same onFinish, so each one that calls it runs
                // onFinishAnimation again.
                OnNuke(pveStageDataDM.pveStageDataId, onFinish);
            } else
            {
                onFinishAnimation(response.payload);
            }
        };

        Singleton<SessionManager>.instance
            .NukePveStage(onNukeResponse, pveStageDataDM.pveStageDataId);
    }
}
