// Stands in for the Spine runtime (Spine.AnimationState): plays animations on tracks, on game time
// (the owner calls Update each frame). Each time an animation reaches the end of its duration
// Complete fires (once per loop when looping); a non-looping animation then ends (End fires) and
// stays on its track holding its last pose. An animation replaced before it ended also fires End.
// Events of an animation fire as its clock passes their times.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class AnimationState
    {
        private readonly AnimationStateData data;
        private readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public event EventDelegate Event;
        public event CompleteDelegate Complete;
        public event StartEndDelegate End;

        internal AnimationState(AnimationStateData data)
        {
            this.data = data;
        }

        public AnimationStateData Data { get { return data; } }

        /// <summary>The entry playing on the track, or null.</summary>
        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex >= 0 && trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        /// <summary>Starts the named animation on the track now, replacing what played there.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Animation animation = data.skeletonData.FindAnimation(animationName);
            if (animation == null)
            {
                throw new ArgumentException("Animation not found: " + animationName, "animationName");
            }
            while (tracks.Count <= trackIndex)
            {
                tracks.Add(null);
            }
            EndEntry(tracks[trackIndex]);
            TrackEntry entry = new TrackEntry(trackIndex, animation, loop);
            tracks[trackIndex] = entry;
            return entry;
        }

        internal void ClearTrack(int trackIndex)
        {
            if (trackIndex >= 0 && trackIndex < tracks.Count)
            {
                TrackEntry entry = tracks[trackIndex];
                tracks[trackIndex] = null;
                EndEntry(entry);
            }
        }

        /// <summary>Advances every track by delta seconds of game time.</summary>
        public void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry entry = tracks[i];
                if (entry == null || entry.ended || delta <= 0f)
                {
                    continue;
                }
                float duration = entry.Animation.duration;
                float before = entry.time;
                float after = before + delta;
                entry.time = after;
                FireEvents(entry, before, after);

                if (duration <= 0f)
                {
                    CompleteLoop(entry);
                    if (!entry.loop)
                    {
                        EndEntry(entry);
                    }
                    continue;
                }
                while (!entry.ended && tracks[i] == entry && entry.time >= duration * (entry.completedLoops + 1))
                {
                    CompleteLoop(entry);
                    if (!entry.loop)
                    {
                        EndEntry(entry);
                    }
                }
            }
        }

        private void FireEvents(TrackEntry entry, float before, float after)
        {
            if (Event == null || entry.Animation.events.Count == 0)
            {
                return;
            }
            float duration = entry.Animation.duration;
            foreach (KeyValuePair<float, EventData> ev in entry.Animation.events)
            {
                float t = ev.Key;
                bool passed;
                if (entry.loop && duration > 0f)
                {
                    // Fires once for every loop whose event time falls in (before, after].
                    double first = Math.Floor((before - t) / duration) + 1;
                    passed = t + first * duration <= after;
                }
                else
                {
                    passed = t > before && t <= after || (before == 0f && t == 0f);
                }
                if (passed)
                {
                    Event(this, entry.trackIndex, new Event(ev.Value));
                }
            }
        }

        private void CompleteLoop(TrackEntry entry)
        {
            entry.completedLoops++;
            if (Complete != null)
            {
                Complete(this, entry.trackIndex, entry.completedLoops);
            }
        }

        private void EndEntry(TrackEntry entry)
        {
            if (entry == null || entry.ended)
            {
                return;
            }
            entry.ended = true;
            if (End != null)
            {
                End(this, entry.trackIndex);
            }
        }
    }
}
