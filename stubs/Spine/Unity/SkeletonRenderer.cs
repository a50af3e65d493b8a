// Stand-in for spine-unity's SkeletonRenderer: builds the Skeleton from skeletonDataAsset at Awake or on Initialize; nothing is drawn.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName;
        public bool initialFlipX;

        public SkeletonDataAsset SkeletonDataAsset
        {
            get { return skeletonDataAsset; }
        }

        public Skeleton Skeleton { get; private set; }

        void Awake()
        {
            Initialize(false);
        }

        // Without overwrite an existing skeleton is kept.
        public virtual void Initialize(bool overwrite)
        {
            if (Skeleton != null && !overwrite)
            {
                return;
            }
            SkeletonData data = skeletonDataAsset != null ? skeletonDataAsset.GetSkeletonData(false) : new SkeletonData();
            Skeleton = new Skeleton(data);
            Skeleton.Skin = data.FindSkin(string.IsNullOrEmpty(initialSkinName) ? "default" : initialSkinName);
        }
    }
}
