using UnityEngine;

public class DisposableSingleton<T> : MonoBehaviour where T : class {
	protected static T _instance;

	/// <summary>
	/// Only finds an existing object of type T and never creates one. It is null when none is in
	/// the scene.
	/// </summary>
	public static T instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(T)) as T;
			}

			return _instance;
		}
	}

	public static void Instantiate() {
		// get instance calls FindObjectOfType if instance is null
		_instance = instance;
	}

	void Awake() {
		// if enabled and disabled - Awake is called only once!
		if (_instance == this as T) {
			return;
		}

		if (_instance != null) {
			Log.Error("{0}: There are two instances of {0}", typeof(T));
		}

		Instantiate();
	}

	/// <summary>
	/// Clearing the cache lets the next access search the scene again.
	/// </summary>
	protected virtual void OnDestroy() {
		_instance = null;
	}
}
