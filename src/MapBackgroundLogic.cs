/*
 * Shows the world map background only when the current scene is the world map.
 */
using UnityEngine;

public class MapBackgroundLogic : MonoBehaviour
{
	public GameObject worldMapBackground;

	private void Awake()
	{
		worldMapBackground.SetActive(SceneTransitionManager.currentSceneModel.scene == SceneRegistry.WorldMapScene);
	}
}
