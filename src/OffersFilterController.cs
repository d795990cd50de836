/*
 * Toggles a filter panel: each ShowOffersFilter call sets the panel active from the current state,
 * then flips the state. Calls therefore alternate between showing the panel (from IDDLE) and
 * hiding it.
 */
using UnityEngine;
using UnityEngine.UI;

public class OffersFilterController : MonoBehaviour
{

	[SerializeField]private GameObject offersFilterPanelGameObject;
    private SceneState currentSceneState;

    public void Start()
    {
        currentSceneState = SceneState.IDDLE;
    }

    public void ShowOffersFilter()
	{
        // The UI step must run first, because it reads the state from before the flip.
        ShowOffersFilterUILogic();
        ShowOffersFilterLogic();
	}

    private enum SceneState
    {
        IDDLE,
        SHOWING_FILTERS
    }

    private void ShowOffersFilterUILogic()
    {
        offersFilterPanelGameObject.SetActive(currentSceneState == SceneState.IDDLE);
    }

    private void ShowOffersFilterLogic()
    {
        if (currentSceneState == SceneState.IDDLE)
        {
            currentSceneState = SceneState.SHOWING_FILTERS;
        }
        else if (currentSceneState == SceneState.SHOWING_FILTERS)
        {
            currentSceneState = SceneState.IDDLE;
        }
    }
}
