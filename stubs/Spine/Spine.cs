// Stand-in for the Spine runtime (renderer): animation state kept per track, no skeleton data and no drawing; a non-looping entry completes on the next frame.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        internal string name;

        public string Name { get { return name; } }

        public Animation(string name)
        {
            this.name = name;
        }
    }

    public class TrackEntry
    {
        internal Animation animation;
        internal bool loop;
        internal int startFrame;
        internal bool completed;
        public float timeScale = 1f;

        public Animation Animation { get { return animation; } }
    }

    // Skeleton events; no skeleton data is loaded, so none is raised.
    public class Event
    {
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        public event TrackEntryDelegate Complete;

        private readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = new TrackEntry { animation = new Animation(animationName), loop = loop, startFrame = UnityEngine.Time.frameCount };
            while (tracks.Count <= trackIndex) tracks.Add(null);
            tracks[trackIndex] = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        // Called each frame by the skeleton component that owns this state. The entry stays current after it completes, holding its last pose.
        internal void Update()
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry e = tracks[i];
                if (e == null || e.loop || e.completed || e.startFrame >= UnityEngine.Time.frameCount) continue;
                e.completed = true;
                if (Complete != null) Complete(e);
            }
        }
    }
}
