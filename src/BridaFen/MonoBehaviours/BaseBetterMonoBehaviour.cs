/*
 * Replaces Unity's coroutine scheduling for derived components. Each started enumerator is wrapped
 * in a CoroutineRuner, kept in a list, and stepped once per Update. The StartCoroutine,
 * StopCoroutine and StopAllCoroutines here hide the MonoBehaviour versions, so they take effect
 * only when called through this type or a subclass. Stopping only marks runners done, and the next
 * Update removes them from the list.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

namespace BridaFen.MonoBehaviours {

	public class BaseBetterMonoBehaviour : MonoBehaviour {

		/// <summary>
		/// Runners in start order; finished or cancelled ones stay here until the next Update
		/// removes them.
		/// </summary>
		private List<CoroutineRuner> coroutines = new List<CoroutineRuner>();

		private Coroutine AddObject(IEnumerator coroutineIEnumerator) {
			CoroutineRuner runer = new CoroutineRuner(coroutineIEnumerator, this);
			coroutines.Add(runer);

			runer.Advance();

			// The first step has already run synchronously. The returned handle belongs to a
			// watcher on the shared helper that ends once this runner is done, so callers can
			// yield on it.
			return Singleton<CoroutinesHelper>.instance.StartCoroutine(runer.WaitForFinish());
		}

		private void RemoveObject(IEnumerator coroutineToRemove) {

			var coroutinesToRemove = coroutines.Where(w => w.isEqualTo(coroutineToRemove));

			if (coroutinesToRemove != null) {
				foreach (CoroutineRuner runner in coroutinesToRemove) {
					runner.Cancel();
				}
			}
		}

		public new Coroutine StartCoroutine(IEnumerator coroutineIEnumerator) {
			return AddObject(coroutineIEnumerator);
		}

		public new void StopCoroutine(IEnumerator coroutineToRemove) {
			RemoveObject(coroutineToRemove);
		}

		public new void StopAllCoroutines() {
			if (coroutines == null || coroutines.Count == 0) {
				return;
			}

			foreach (CoroutineRuner coroutine in coroutines) {
				coroutine.Cancel();
			}
		}


		protected virtual void Update() {
			if (coroutines == null || coroutines.Count == 0) {
				return;
			}

			coroutines.RemoveAll(w => w.isDone);

			for (int i = 0, iCount = coroutines.Count; i < iCount; i++) {
				CoroutineRuner coroutine = coroutines[i];

				coroutine.Advance();
			}
		}

		public int CoroutinesCount {
			get {
				return coroutines.Count;
			}
		}

		public bool HasRunningCoroutines {
			get {
				return (coroutines.Count > 0);
			}
		}

		public bool IsCoroutineRunning(IEnumerator task) {
			if (coroutines == null || coroutines.Count == 0) {
				return false;
			}

			return coroutines.Any(w => w.isEqualTo(task));
		}

		private void OnDestroy() {
			if (coroutines != null && coroutines.Count > 0) {
				foreach (CoroutineRuner coroutine in coroutines) {
					coroutine.Cancel();
				}
			}
		}
	}
}
