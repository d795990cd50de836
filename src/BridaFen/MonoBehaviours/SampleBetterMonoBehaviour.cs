/*
 * Updates a label every frame with the time since the level loaded. It uses the hiding
 * StartCoroutine, so BaseBetterMonoBehaviour's Update steps the loop.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace BridaFen.MonoBehaviours {
	public class SampleBetterMonoBehaviour : BaseBetterMonoBehaviour {
		public Text testLabel;

		void Start() {
			StartCoroutine (TestCoroutine ());
			Debug.Log ("Sample Behaviour Test Started");
		}

		IEnumerator TestCoroutine() {
			// This runs until game stops.
			while (true) {
				testLabel.text = Time.timeSinceLevelLoad.ToString ();
				yield return null;
			}
		}
	}
}
