// Part of the Unity engine stand-in: runs coroutines. A coroutine runs at once to its first yield, then
// resumes in the frame's coroutine pass when what it yielded is over: null or any other value waits a
// frame, WaitForSeconds waits game time, WaitForEndOfFrame resumes at the end of the frame, a Coroutine
// or an IEnumerator (started as a nested coroutine) waits until it ends, an AsyncOperation or WWW waits
// until it is done. An exception ends the coroutine and is printed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.StandIn
{
    /// <summary>
    /// Coroutines keeps a static list of running Coroutine records. Start adds a record and steps
    /// it at once, and StartByName first calls the named method to get its enumerator. Step
    /// advances the enumerator, and SetWait records a WaitKind with the frame and target it waits
    /// on. RunPass and RunEndOfFrame scan the list: they kill any coroutine whose owner's object is
    /// destroyed or inactive, and step the ready ones at most once per pass. A coroutine that ends
    /// or is stopped releases the coroutines waiting on it.
    /// </summary>
    internal enum WaitKind
    {
        None,
        NextFrame,
        Seconds,
        EndOfFrame,
        Coroutine,
        Operation,
        Www
    }

    internal static class Coroutines
    {
        private static List<Coroutine> active = new List<Coroutine>();

        internal static void Reset()
        {
            foreach (Coroutine co in active)
            {
                co.finished = true;
            }
            active = new List<Coroutine>();
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (!Object.IsAlive(owner) || owner.owner == null || !owner.owner.activeInHierarchy)
            {
                string goName = owner != null && owner.owner != null ? owner.owner.name : "";
                Debug.LogError("Coroutine couldn't be started because the the game object '" + goName + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine, methodName);
            active.Add(co);
            Step(co);
            return co;
        }

        internal static Coroutine StartByName(MonoBehaviour owner, string methodName)
        {
            MethodInfo m = Messages.Find(owner.GetType(), methodName, 0);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine;
            try
            {
                routine = (IEnumerator)m.Invoke(owner, m.GetParameters().Length == 0 ? null : new object[m.GetParameters().Length]);
            }
            catch (TargetInvocationException e)
            {
                Engine.LogException(e);
                return null;
            }
            return Start(owner, routine, methodName);
        }

        internal static void StopByName(MonoBehaviour owner, string methodName)
        {
            StopWhere(co => ReferenceEquals(co.owner, owner) && co.methodName == methodName);
        }

        internal static void StopByRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                return;
            }
            StopWhere(co => ReferenceEquals(co.owner, owner) && ReferenceEquals(co.routine, routine));
        }

        internal static void Stop(Coroutine co)
        {
            if (co != null && !co.finished)
            {
                Kill(co);
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            StopWhere(co => ReferenceEquals(co.owner, owner));
        }

        /// <summary>Stops every running coroutine that matches, in start order.</summary>
        private static void StopWhere(Predicate<Coroutine> match)
        {
            foreach (Coroutine co in active.ToArray())
            {
                if (!co.finished && match(co))
                {
                    Kill(co);
                }
            }
        }

        private static void Kill(Coroutine co)
        {
            co.finished = true;
            active.Remove(co);
            // What waits for a stopped coroutine goes on, as when it ends.
            ReleaseWaiters(co);
        }

        private static void ReleaseWaiters(Coroutine co)
        {
            foreach (Coroutine waiter in co.waiters)
            {
                if (!waiter.finished && waiter.waitKind == WaitKind.Coroutine && ReferenceEquals(waiter.waitTarget, co))
                {
                    waiter.waitKind = WaitKind.None;
                }
            }
            co.waiters.Clear();
        }

        private static bool OwnerAlive(Coroutine co)
        {
            return Object.IsAlive(co.owner) && co.owner.owner != null && co.owner.owner.activeInHierarchy;
        }

        /// <summary>Runs the coroutine up to its next yield and records what it waits for.</summary>
        private static void Step(Coroutine co)
        {
            if (co.running || co.finished)
            {
                return;
            }
            co.running = true;
            try
            {
                bool more;
                try
                {
                    more = co.routine.MoveNext();
                }
                catch (Exception e)
                {
                    Engine.LogException(e);
                    more = false;
                }
                if (co.finished)
                {
                    // Stopped from inside its own step.
                    return;
                }
                if (!more)
                {
                    Kill(co);
                    return;
                }
                SetWait(co, co.routine.Current);
            }
            finally
            {
                co.running = false;
            }
        }

        private static void SetWait(Coroutine co, object yielded)
        {
            co.waitFrame = Engine.FrameCount;
            co.waitTarget = null;
            if (yielded is WaitForSeconds)
            {
                co.waitKind = WaitKind.Seconds;
                co.waitUntilTime = Engine.CurrentTime + ((WaitForSeconds)yielded).seconds;
            }
            else if (yielded is WaitForEndOfFrame)
            {
                co.waitKind = WaitKind.EndOfFrame;
                // Before the end-of-frame pass of this frame: that pass; otherwise the next frame's.
                co.waitFrame = Engine.EndOfFrameAhead ? Engine.FrameCount : Engine.FrameCount + 1;
            }
            else if (yielded is Coroutine)
            {
                WaitOn(co, (Coroutine)yielded);
            }
            else if (yielded is IEnumerator)
            {
                WaitOn(co, Start(co.owner, (IEnumerator)yielded, null));
            }
            else if (yielded is AsyncOperation)
            {
                co.waitKind = WaitKind.Operation;
                co.waitTarget = yielded;
            }
            else if (yielded is WWW)
            {
                co.waitKind = WaitKind.Www;
                co.waitTarget = yielded;
            }
            else
            {
                // null, a number, a bool, WaitForFixedUpdate or anything else: the next frame.
                co.waitKind = WaitKind.NextFrame;
            }
        }

        /// <summary>Waits until the child coroutine ends; a frame when it has already ended (or did not
        /// start).</summary>
        private static void WaitOn(Coroutine co, Coroutine child)
        {
            if (child == null || child.finished)
            {
                co.waitKind = WaitKind.NextFrame;
            }
            else
            {
                co.waitKind = WaitKind.Coroutine;
                co.waitTarget = child;
                child.waiters.Add(co);
            }
        }

        private static bool Ready(Coroutine co, bool endOfFrame)
        {
            if (endOfFrame)
            {
                return co.waitKind == WaitKind.EndOfFrame && co.waitFrame <= Engine.FrameCount;
            }
            bool laterFrame = co.waitFrame < Engine.FrameCount;
            switch (co.waitKind)
            {
                case WaitKind.None:
                    return true;
                case WaitKind.NextFrame:
                    return laterFrame;
                case WaitKind.Seconds:
                    return laterFrame && Engine.CurrentTime >= co.waitUntilTime - 1e-5f;
                case WaitKind.Coroutine:
                    return ((Coroutine)co.waitTarget).finished;
                case WaitKind.Operation:
                    return laterFrame && ((AsyncOperation)co.waitTarget).isDone;
                case WaitKind.Www:
                    return laterFrame && ((WWW)co.waitTarget).isDone;
                default:
                    return false;
            }
        }

        internal static void RunPass()
        {
            RunReady(false);
        }

        internal static void RunEndOfFrame()
        {
            RunReady(true);
        }

        private static void RunReady(bool endOfFrame)
        {
            // Coroutines released by one that ends in this pass resume in the same pass.
            HashSet<Coroutine> stepped = new HashSet<Coroutine>();
            bool progress = true;
            for (int round = 0; progress && round < 1000; round++)
            {
                progress = false;
                foreach (Coroutine co in active.ToArray())
                {
                    if (co.finished || co.running || stepped.Contains(co))
                    {
                        continue;
                    }
                    if (!OwnerAlive(co))
                    {
                        Kill(co);
                        continue;
                    }
                    if (!Ready(co, endOfFrame))
                    {
                        continue;
                    }
                    stepped.Add(co);
                    progress = true;
                    Step(co);
                }
            }
        }
    }
}
