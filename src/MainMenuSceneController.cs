/*
 * Main-menu scene controller whose two methods ask the SceneTransitionManager to load the deck or
 * the mini-game scene.
 */
using UnityEngine;

public class MainMenuSceneController : SceneController
{
    public void GoToDeck()
    {
        Singleton<SceneTransitionManager>.instance.GoToScene(SceneRegistry.DeckScene);
    }

    public void GoToMiniGame()
    {
        Singleton<SceneTransitionManager>.instance.GoToScene(SceneRegistry.MiniGameScene);
    }
}
