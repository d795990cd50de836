// Stand-in for UnityEngine.AsyncOperation (Unity engine): a load that the engine completes on a later
// frame. A coroutine that yields it waits until isDone.
using System;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        // Run by the engine at the start of the frame that completes the operation.
        internal Action completion;
        internal int completeAtFrame;

        internal AsyncOperation()
        {
        }

        public bool isDone
        {
            get { return done; }
        }
    }
}
