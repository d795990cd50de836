// Stand-in for UnityEngine.Coroutine (Unity engine): a running coroutine, as returned by StartCoroutine.
// Yielding it from another coroutine waits until it ends. The stepping is done by StandIn.Coroutines.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly string methodName;
        internal bool finished;
        internal bool running;

        // What the coroutine waits for since its last step.
        internal StandIn.WaitKind waitKind;
        internal int waitFrame;
        internal float waitUntilTime;
        internal object waitTarget;
        internal readonly List<Coroutine> waiters = new List<Coroutine>();

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.routine = routine;
            this.methodName = methodName;
        }
    }
}
