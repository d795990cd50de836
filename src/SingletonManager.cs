/*
 * Lazily creates one GameObject that is kept across scene loads and hosts all singletons. Unity's
 * null check recreates it if it has been destroyed.
 */
using UnityEngine;

public class SingletonManager {
	static GameObject _gameObject = null;

	public static GameObject gameObject {
		get {
			if (_gameObject == null) {
				_gameObject = new GameObject("-SingletonManager");
				Object.DontDestroyOnLoad(_gameObject);
				_gameObject.AddComponent<DeleteOnEdit>();
			}
			return _gameObject;
		}
	}
}
