// Stand-in for the Spine runtime's Skeleton, SkeletonData, Skin and Animation (runtime is not available here): data and pose only, nothing is drawn.
using UnityEngine;

namespace Spine
{
    public class Skeleton
    {
        public float X;
        Color color = Color.white;

        public Skeleton(SkeletonData data)
        {
            Data = data;
        }

        public SkeletonData Data { get; private set; }

        public Skin Skin { get; set; }

        public void SetColor(Color c)
        {
            color = c;
        }

        // Slots and attachments are not modelled, so the pose has nothing to reset.
        public void SetSlotsToSetupPose()
        {
        }
    }

    // Blank skeleton data (the art is not in the project): it holds every animation and skin asked for by name.
    public class SkeletonData
    {
        public Animation FindAnimation(string animationName)
        {
            return new Animation(animationName);
        }

        public Skin FindSkin(string skinName)
        {
            return new Skin(skinName);
        }
    }

    public class Skin
    {
        internal readonly string name;

        public Skin(string name)
        {
            this.name = name;
        }
    }

    public class Animation
    {
        public Animation(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
