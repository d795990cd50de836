/*
 * Runs the same per-frame label loop as SampleBetterMonoBehaviour, but through Unity's own
 * StartCoroutine and scheduler.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace BridaFen.MonoBehaviours {
	public class SampleMonoBehaviour : MonoBehaviour {
		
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
