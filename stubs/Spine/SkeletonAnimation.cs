// Stand-in for the skeleton-animation runtime's SkeletonAnimation component: no skeleton is drawn;
// it keeps the skin and the animation set on each track, which is what the scripts change.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class Skeleton
    {
        public string Skin { get; private set; } = "default";
        public void SetSkin(string skinName) => Skin = skinName;
        /// <summary>Nothing is posed here: there is no skeleton to draw.</summary>
        public void SetToSetupPose() { }
        public void SetSlotsToSetupPose() { }
    }

    public class TrackEntry
    {
        public string Animation { get; internal set; }
    }

    public class AnimationState
    {
        readonly Dictionary<int, TrackEntry> _tracks = new Dictionary<int, TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) =>
            _tracks[trackIndex] = new TrackEntry { Animation = animationName };

        public TrackEntry GetCurrent(int trackIndex) => _tracks.TryGetValue(trackIndex, out var t) ? t : null;
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public bool initialFlipX;
        Spine.Skeleton _skeleton;
        Spine.AnimationState _state;
        public Spine.Skeleton skeleton => _skeleton ??= new Spine.Skeleton();
        public Spine.Skeleton Skeleton => skeleton;
        public Spine.AnimationState AnimationState => _state ??= new Spine.AnimationState();
    }
}
