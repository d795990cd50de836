/*
 * Gives each component type T one static instance, created on demand on the shared
 * SingletonManager object.
 */
using System;
using System.Collections;

using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : class {
	protected static T _instance;

	public Singleton() {
		// Each construction overwrites _instance, so the most recently constructed component is
		// the one returned.
		_instance = this as T;
	}

	public static T instance {
		get {
			if (_instance == null) {
				// All instances of singleton reside on the same GameObject
				_instance = SingletonManager.gameObject.AddComponent(typeof(T)) as T;
			}

			return _instance;
		}
	}

	public static void Instantiate() {
		_instance = instance;
	}

	public void ExecuteAfterCoroutine(IEnumerator coroutine, Action action) {
		StartCoroutine(ExecuteAfterCoroutineActual(coroutine, action));
	}

	private IEnumerator ExecuteAfterCoroutineActual(IEnumerator coroutine, System.Action action) {
		// Uses MonoBehaviour's StartCoroutine, so the action runs only after the given coroutine
		// completes.
		yield return StartCoroutine(coroutine);
	
		if (action != null) {
			action();
		}
	}
}
