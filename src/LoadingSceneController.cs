/*
 * Loading-scene controller with an empty Start and no behaviour of its own.
 */
using UnityEngine;

public class LoadingSceneController : SceneController {
    void Start () {
	}
}
