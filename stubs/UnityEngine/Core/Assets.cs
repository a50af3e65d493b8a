// Stand-in for Unity's Resources and AssetBundle (engine is not available here): every load gives a blank asset of the asked type.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

        // The same path gives the same asset, as in Unity.
        public static T Load<T>(string path) where T : Object
        {
            if (!loaded.TryGetValue((path, typeof(T)), out var asset))
                loaded[(path, typeof(T))] = asset = Blank.Asset(typeof(T), path.Substring(path.LastIndexOf('/') + 1));
            return (T)asset;
        }

        // A folder holds one blank asset.
        public static T[] LoadAll<T>(string path) where T : Object => new[] { Load<T>(path + "/0") };

        internal static void Clear() => loaded.Clear();
    }

    public class AssetBundle : Object
    {
        public static AssetBundle LoadFromMemory(byte[] binary) => new AssetBundle { name = "" };

        public T LoadAsset<T>(string name) where T : Object => (T)Blank.Asset(typeof(T), name);

        // A blank animation bundle: one Spine skeleton named "<bundle>_SkeletonData" (Organism.SetAnimationBundle).
        public Object[] LoadAllAssets()
        {
            var skeleton = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType("Spine.Unity.SkeletonDataAsset")).FirstOrDefault(t => t != null);
            return skeleton == null ? new Object[0] : new[] { Blank.Asset(skeleton, name.Substring(name.LastIndexOf('/') + 1) + "_SkeletonData") };
        }

        // A one-asset bundle: one blank T.
        public T[] LoadAllAssets<T>() where T : Object => new[] { (T)Blank.Asset(typeof(T), name) };
    }
}
