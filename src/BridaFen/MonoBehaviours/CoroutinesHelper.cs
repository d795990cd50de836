/*
 * Lets code outside Unity's scheduler wait on a YieldInstruction. It starts a Unity coroutine on
 * the shared singleton that yields the instruction and then invokes the callback.
 */
using System.Collections;
using UnityEngine;

namespace BridaFen.MonoBehaviours {
	public class CoroutinesHelper : Singleton<CoroutinesHelper> {

		public void WaitForYieldInstruction(YieldInstruction yieldObj, System.Action cb) {
			StartCoroutine (WaitforYieldInstructionCoroutine (yieldObj, cb));
		}

		public IEnumerator WaitforYieldInstructionCoroutine(YieldInstruction yieldObj, System.Action cb) {
			yield return yieldObj;
			cb();
		}

	}
}
