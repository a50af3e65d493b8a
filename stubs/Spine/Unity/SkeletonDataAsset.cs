// Stand-in for spine-unity's SkeletonDataAsset: an asset (blank ones come from asset bundles) whose SkeletonData is made on first use.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        SkeletonData data;

        public SkeletonData GetSkeletonData(bool quiet)
        {
            return data ?? (data = new SkeletonData());
        }
    }
}
