/*
 * Scene controller whose only action sends the player to the main menu scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeckSceneController : SceneController
{
	public void BackToMainMenu()
	{
		Singleton<SceneTransitionManager>.instance.GoToScene(SceneRegistry.MainMenuScene);
	}
}
