// Stands in for the Spine runtime (skeletal animation, drawn by a renderer): it keeps the name of
// the animation set, for the host to show.
using UnityEngine;

public class SkeletonAnimation : MonoBehaviour
{
    public Spine.AnimationState state = new Spine.AnimationState();
    public Spine.Skeleton skeleton = new Spine.Skeleton();
}

namespace Spine
{
    public class AnimationState
    {
        public string animationName;

        public void SetAnimation(int trackIndex, string animationName, bool loop)
        {
            this.animationName = animationName;
        }
    }

    public class Skeleton
    {
        public void SetToSetupPose() { }
    }
}
