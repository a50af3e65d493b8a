/*
 * Wraps an asset load so a coroutine can yield on it: it keeps waiting until Finish supplies the
 * bundle, after which GetAsset loads the named asset from that bundle.
 */
using UnityEngine;

namespace AssetBundles
{
    /// <summary>
    /// An asset load started by BundleManager.LoadAssetAsync: yield it in a coroutine, then GetAsset.
    /// </summary>
    public class AssetOperation : CustomYieldInstruction
    {
        private readonly string assetName;
        private AssetBundle bundle;
        private bool done;

        public AssetOperation(string assetName)
        {
            this.assetName = assetName;
        }

        public override bool keepWaiting
        {
            get { return !done; }
        }

        public T GetAsset<T>() where T : Object
        {
            // Called before Finish, the bundle is still unset, so this returns null rather than an
            // asset.
            return bundle == null ? null : bundle.LoadAsset<T>(assetName);
        }

        internal void Finish(AssetBundle bundle)
        {
            this.bundle = bundle;
            done = true;
        }
    }
}
