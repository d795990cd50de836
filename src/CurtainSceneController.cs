using UnityEngine;

/// <summary>
/// Adds nothing; only base SceneController behaviour applies to the curtain scene.
/// </summary>
public class CurtainSceneController : SceneController
{
	// function body left blank intentionally!
}
