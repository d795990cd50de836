// Stands in for HOTween (Holoville.HOTween.Core.ABSTweenComponent): what tweens and sequences
// share. The time position runs from 0 to duration x loops (without end when loops is -1); each
// position sets the animated values for that moment. Reaching the end marks the tween complete,
// runs OnComplete and, when autoKillOnComplete, kills it. Running tweens advance every frame by
// the engine's Time.deltaTime (see HOTweenDriver); paused ones move only by GoTo/position.
using System.Collections;

namespace Holoville.HOTween.Core
{
    public abstract class ABSTweenComponent
    {
        /// <summary>Number of loops; -1 repeats for ever.</summary>
        public int loops = 1;
        public LoopType loopType = LoopType.Restart;
        /// <summary>Whether the tween is killed once it completes (so it can't be replayed).</summary>
        public bool autoKillOnComplete = true;

        internal float duration;
        internal bool paused;
        internal bool killed;
        internal ABSTweenComponent parent;
        internal TweenDelegate.TweenCallback onComplete;
        private float elapsed;
        private bool complete;

        public bool isComplete
        {
            get { return complete; }
        }

        /// <summary>The time position, loops included.</summary>
        public float position
        {
            get { return elapsed; }
            set { GoTo(value); }
        }

        internal bool isInfinite
        {
            get { return loops < 0 && duration > 0f; }
        }

        /// <summary>Duration with all its loops; for an endless tween, one loop.</summary>
        internal float fullDuration
        {
            get { return loops < 0 ? duration : duration * loops; }
        }

        public void Play()
        {
            paused = false;
            if (parent == null && !killed)
            {
                HOTween.Register(this);
            }
        }

        public void Pause()
        {
            paused = true;
        }

        /// <summary>Stops the tween for good: no more updates and no callbacks.</summary>
        public virtual void Kill()
        {
            killed = true;
            HOTween.Unregister(this);
        }

        /// <summary>Moves to the given time position and sets the values for it.</summary>
        public void GoTo(float time)
        {
            if (parent != null)
            {
                return;
            }
            Goto(time, 0);
        }

        /// <summary>Moves to the end, running OnComplete.</summary>
        public void Complete()
        {
            if (killed || parent != null)
            {
                return;
            }
            Goto(fullDuration, 0);
        }

        /// <summary>
        /// A coroutine (for StartCoroutine) that ends once the tween has completed or was killed.
        /// </summary>
        public IEnumerator WaitForCompletion()
        {
            while (!complete && !killed)
            {
                yield return null;
            }
        }

        internal void Advance(float deltaTime)
        {
            if (killed || paused || complete || parent != null)
            {
                return;
            }
            Goto(elapsed + deltaTime, 0);
        }

        /// <summary>
        /// Sets the time position. outerIncrements is how many whole changes an incremental parent
        /// sequence has added before this loop.
        /// </summary>
        internal void Goto(float time, int outerIncrements)
        {
            if (killed)
            {
                return;
            }
            if (time < 0f)
            {
                time = 0f;
            }
            bool endless = isInfinite;
            if (!endless && time > fullDuration)
            {
                time = fullDuration;
            }
            elapsed = time;

            int loopIndex = 0;
            float loopTime = duration;
            if (duration > 0f)
            {
                loopIndex = (int)(time / duration);
                loopTime = time - loopIndex * duration;
                if (!endless && loopIndex >= loops)
                {
                    loopIndex = loops - 1;
                    loopTime = duration;
                }
                if (loopIndex < 0)
                {
                    loopIndex = 0;
                }
            }
            int increments = outerIncrements + (loopType == LoopType.Incremental ? loopIndex : 0);
            Render(loopTime, increments);
            if (killed)
            {
                return;
            }

            bool reachedEnd = !endless && time >= fullDuration;
            if (reachedEnd && !complete)
            {
                complete = true;
                if (onComplete != null)
                {
                    onComplete();
                }
                if (autoKillOnComplete && parent == null && !killed)
                {
                    Kill();
                }
            }
            else if (!reachedEnd)
            {
                complete = false;
            }
        }

        /// <summary>Back to the start without setting anything (a sequence rewinding past it).</summary>
        internal void Rewind()
        {
            elapsed = 0f;
            complete = false;
        }

        /// <summary>Sets the animated values for a time within one loop.</summary>
        internal abstract void Render(float loopTime, int increments);
    }
}
