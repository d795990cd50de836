/*
 * Back button of the mission map. When the world map UI reports the screen idle, it plays a sound,
 * loads the world map scene and clears the last target stage data; otherwise the tap is ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionMapUILogic : MonoBehaviour
{
    public Button backToWorldMapButton;
    public Button showMissionsPopUpButton;

    public void GoToWorldMap()
    {
        if (DisposableSingleton<WorldMapUIManager>.instance.ScreenIdle())
        {
            Singleton<AudioFactory>.instance.PlaySfx("SND6001");
            DisposableSingleton<WorldMapUIManager>.instance.GoToWorldMapScene();
            Singleton<MissionProgressManager>.instance.CleanLastTargetStageData();
        }
    }
}
