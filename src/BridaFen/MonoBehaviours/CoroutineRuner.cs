/*
 * Steps one coroutine by hand and keeps nested enumerators on a stack so the innermost runs first.
 * On each Advance it reads the top enumerator's last yielded value and does one of four things:
 * descends into it, polls it, waits on it through the shared helper, or moves the enumerator on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BridaFen.MonoBehaviours {

	public class CoroutineRuner {

		private IEnumerator localCoroutine;

		private BaseBetterMonoBehaviour owner;

		/// <summary>
		/// The top is the enumerator currently running; the bottom is the task given to the
		/// constructor.
		/// </summary>
		private Stack<IEnumerator> _stack;

		public bool yieldInstructionSent;
		public bool isWaiting;

        public CoroutineRuner(IEnumerator task, BaseBetterMonoBehaviour owner) {
            localCoroutine = task;
			this.owner = owner;

            _stack = new Stack<IEnumerator>();
            _stack.Push(task);
        }

        public bool isDone { get; private set; }

        public bool Advance() {
            if (isDone) {
                return true;
            }

            if (_stack.Count > 0) {

                var task = _stack.Peek();


                if (task.Current is IEnumerable) {
                    _stack.Push((task.Current as IEnumerable).GetEnumerator());

                    return Advance();
                }

                if (task.Current is IEnumerator) {
                    _stack.Push(task.Current as IEnumerator);

                    return Advance();
                }

                // Web requests are polled here until their download completes.
                if (task.Current is WWW) {
                    if ((task.Current as WWW).isDone && !task.MoveNext()) {
                        PopFinished();
                    }

                    return isDone;
                }

                if (task.Current is YieldInstruction) {

					if (isWaiting) {
						return true;
					}

					// Unity waits on the instruction inside the helper, and its callback clears
					// isWaiting. The next Advance after that resumes the enumerator.
					if (!yieldInstructionSent) {
						Singleton<CoroutinesHelper>.instance.WaitForYieldInstruction(task.Current as YieldInstruction, () => {
							isWaiting = false;
						});

						yieldInstructionSent = isWaiting = true;

					} else if (yieldInstructionSent && !isWaiting) {
						yieldInstructionSent = false;
						if (!task.MoveNext()) {
							PopFinished();
						}
					}

					
					
                } else {
					// Plain values, including null from yield return null, resume the enumerator
					// on every Advance, which means once per Update.
					if (!task.MoveNext()) {
						PopFinished();
					}
                }

            } else {
                isDone = true;
            }

            return isDone;
        }

		private void PopFinished() {
			_stack.Pop();
			// Resumes each parent in turn and also pops any parent whose MoveNext returns false.
			// An emptied stack then marks the whole chain done on the next Advance.
			while (_stack.Count > 0 && !_stack.Peek().MoveNext()) {
				_stack.Pop();
			}
		}
		

		public void Cancel() {
			isDone = true;
		}

		public bool isEqualTo(IEnumerator ienumerator) {
			// Matches only the enumerator object first passed to StartCoroutine, not ones nested
			// inside it.
			return localCoroutine.Equals(ienumerator);
		}

		public IEnumerator WaitForFinish() {
			// Runs on the helper. It also ends early if the owner has been destroyed or no longer
			// lists this task.
			while (!isDone) {
				if (owner == null) {
					Debug.LogWarning (string.Format("Canceling coroutine [{0}] because owner is null", localCoroutine));
					isDone = true;
					break;
				}

				if (!owner.IsCoroutineRunning(localCoroutine)) {
					Debug.LogWarning( string.Format ("Canceling coroutine [{0}] because is no longer running. Owner: {1}", localCoroutine, owner));
					isDone = true;
					break;
				}
				yield return null;
			}
		}
    }
}
