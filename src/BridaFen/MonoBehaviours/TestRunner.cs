/*
 * Gives UI-callable methods that toggle two GameObjects on and off, and that start a chain of four
 * coroutines through BaseBetterMonoBehaviour's StartCoroutine.
 */
using System.Collections;
using UnityEngine;

namespace BridaFen.MonoBehaviours {
	public class TestRunner : BaseBetterMonoBehaviour {
		public GameObject betterBehaviourToTurnOnOff;
		public GameObject normalBehaviourToTurnOnOff;

		public void TurnOnOffNormalBehaviourTest () {
			normalBehaviourToTurnOnOff.SetActive(!normalBehaviourToTurnOnOff.activeSelf);
		}

		public void TurnOnOffBetterBehaviourTest () {
			betterBehaviourToTurnOnOff.SetActive (!betterBehaviourToTurnOnOff.activeSelf);
		}

		public void StartCoroutinesYieldingTest () {
			StartCoroutine (CoroutineA());
		}

		IEnumerator CoroutineA () {
			Debug.Log ("Start CoroutineA");
			// The nested StartCoroutine runs B up to its first yield at once, so the Start logs
			// appear A, B, C, D within one call. The returned handle makes A wait until B is done,
			// so the Finish logs appear D, C, B, A.
			yield return StartCoroutine (CoroutineB());
			yield return new WaitForFixedUpdate ();
			Debug.Log ("Finish CoroutineA");
		}

		IEnumerator CoroutineB () {
			Debug.Log ("Start CoroutineB");
			yield return StartCoroutine (CoroutineC());
			yield return null;
			Debug.Log ("Finish CoroutineB");
		}

		IEnumerator CoroutineC () {
			Debug.Log ("Start CoroutineC");
			yield return StartCoroutine (CoroutineD());
			yield return new WaitForSeconds (0.1f);
			Debug.Log ("Finish CoroutineC");
		}

		IEnumerator CoroutineD () {
			Debug.Log ("Start Coroutine D");
			yield return new WaitForEndOfFrame ();
			Debug.Log ("Finish Coroutine D");
		}
	}
}
