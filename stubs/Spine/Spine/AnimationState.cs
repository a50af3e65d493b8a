// Stand-in for the Spine runtime's AnimationState, TrackEntry and Event (runtime is not available here): clips played on tracks over game time.
using System;
using System.Collections.Generic;

namespace Spine
{
    // Every clip lasts one second. A one-shot clip fires the hit events attackAt and bloodAt at its middle (the battle
    // panel waits for them), then Complete and End; a looping clip fires Complete each cycle.
    public class AnimationState
    {
        const float Duration = 1f;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public event Action<TrackEntry> Complete;
        public event Action<TrackEntry> End;
        public event Action<TrackEntry, Event> Event;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry(animationName, loop);
            Replace(trackIndex, entry);
            return entry;
        }

        // Queues the clip after the track's last one; it starts when that one ends its clip (delay 0, the only value the game
        // uses), or at once on an empty track or one whose clip has ended.
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry last = trackIndex < tracks.Count ? tracks[trackIndex] : null;
            if (last == null || last.ended)
            {
                return SetAnimation(trackIndex, animationName, loop);
            }
            while (last.next != null)
            {
                last = last.next;
            }
            return last.next = new TrackEntry(animationName, loop);
        }

        public void ClearTracks()
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                Replace(i, null);
            }
        }

        // Poses the skeleton; nothing is drawn, so there is nothing to apply.
        public void Apply(Skeleton skeleton)
        {
        }

        internal void Update(float deltaTime)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry entry = tracks[i];
                if (entry == null)
                {
                    continue;
                }
                entry.time += deltaTime;
                if (!entry.loop && !entry.hit && entry.time >= Duration / 2)
                {
                    entry.hit = true;
                    Fire(entry, "attackAt");
                    Fire(entry, "bloodAt");
                }
                if (tracks[i] != entry || entry.done || entry.time < Duration)
                {
                    continue;
                }
                // End of the clip: a looping one starts its next cycle.
                if (entry.loop)
                {
                    entry.time -= Duration;
                }
                entry.done = !entry.loop;
                entry.OnComplete();
                Complete?.Invoke(entry);
                if (tracks[i] == entry && entry.next != null)
                {
                    Replace(i, entry.next);
                }
                else if (entry.done)
                {
                    Finish(entry);
                }
            }
        }

        void Fire(TrackEntry entry, string eventName)
        {
            var e = new Event(new EventData(eventName));
            entry.OnEvent(e);
            Event?.Invoke(entry, e);
        }

        void Replace(int trackIndex, TrackEntry entry)
        {
            while (tracks.Count <= trackIndex)
            {
                tracks.Add(null);
            }
            TrackEntry old = tracks[trackIndex];
            tracks[trackIndex] = entry;
            if (old != null)
            {
                Finish(old);
            }
        }

        void Finish(TrackEntry entry)
        {
            if (!entry.ended)
            {
                entry.ended = true;
                End?.Invoke(entry);
            }
        }
    }

    public class TrackEntry
    {
        public Animation animation;
        internal readonly bool loop;
        internal float time;
        internal bool hit, done, ended;
        internal TrackEntry next;

        public event Action<TrackEntry> Complete;
        public event Action<TrackEntry, Event> Event;

        internal TrackEntry(string animationName, bool loop)
        {
            animation = new Animation(animationName);
            this.loop = loop;
        }

        public Animation Animation
        {
            get { return animation; }
        }

        internal void OnComplete()
        {
            Complete?.Invoke(this);
        }

        internal void OnEvent(Event e)
        {
            Event?.Invoke(this, e);
        }
    }

    public class Event
    {
        // Sound events carry a volume percent here (0 = full volume).
        public int Int;

        public Event(EventData data)
        {
            Data = data;
        }

        public EventData Data { get; private set; }
    }

    public class EventData
    {
        public EventData(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
