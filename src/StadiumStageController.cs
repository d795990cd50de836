using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The arena stadium of the world map: shown once a season is live, and tapping it runs the
/// handler the season chunk assigns (the start of a PvP battle).
/// </summary>
public class StadiumStageController : MonoBehaviour
{
    public Button stadiumButton;
    public GameObject activeSeasonElements;

    /// <summary>
    /// Holds at most one handler; AssignOnClickDelegate replaces it, since the season chunk
    /// assigns it again on every status refresh.
    /// </summary>
    private OnClickDelegate clickHandler = null;

    public void ConfigureActiveSeason()
    {
        activeSeasonElements.SetActive(true);
        stadiumButton.interactable = true;
        gameObject.SetActive(true);
    }

    public void AssignOnClickDelegate(OnClickDelegate onClick)
    {
        clickHandler = onClick;
    }

    public void OnStadiumButtonClick()
    {
        if (clickHandler != null)
        {
            clickHandler();
        }
    }
}
