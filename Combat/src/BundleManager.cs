using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AssetBundles;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// Loads the game's art and audio from asset bundles served at the source URL. Each bundle is fetched once
/// and kept by name; every callback is called once the bundle is there.
/// </summary>
public class BundleManager : Singleton<BundleManager>
{
    private static string sourceUrl;
    private readonly Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();
    private readonly HashSet<string> requested = new HashSet<string>();

    public static void SetSourceAssetBundleURL(string url)
    {
        sourceUrl = url;
    }

    public void Load(string bundleName, Action<AssetBundle> cb)
    {
        StartCoroutine(LoadBundle(bundleName, cb));
    }

    /// <summary>
    /// For bundles that hold a single asset.
    /// </summary>
    public void Load<T>(string bundleName, Action<T> cb) where T : UnityEngine.Object
    {
        Load(bundleName, bundle => cb(bundle.LoadAllAssets<T>().FirstOrDefault()));
    }

    public void Load<T>(string bundleName, string assetName, Action<T> cb) where T : UnityEngine.Object
    {
        Load(bundleName, bundle => cb(bundle.LoadAsset<T>(assetName)));
    }

    /// <summary>
    /// A target destroyed before the texture arrives is skipped.
    /// </summary>
    public void LoadImage(string bundleName, string assetName, RawImage target)
    {
        Load<Texture>(bundleName, assetName, texture => SetTexture(target, texture));
    }

    public void LoadImage(string bundleName, RawImage target)
    {
        Load<Texture>(bundleName, texture => SetTexture(target, texture));
    }

    public AssetOperation LoadAssetAsync(string bundleName, string assetName)
    {
        var operation = new AssetOperation(assetName);
        Load(bundleName, operation.Finish);
        return operation;
    }

    private static void SetTexture(RawImage target, Texture texture)
    {
        if (target != null) target.texture = texture;
    }

    private IEnumerator LoadBundle(string bundleName, Action<AssetBundle> cb)
    {
        if (requested.Add(bundleName))
        {
            var request = UnityWebRequest.Get(sourceUrl + bundleName);
            yield return request.SendWebRequest();
            if (request.isNetworkError || request.isHttpError)
            {
                Debug.LogError("Download bundle failed: " + bundleName + " " + request.responseCode);
            }
            bundles[bundleName] = AssetBundle.LoadFromMemory(request.downloadHandler.data ?? new byte[0]);
            request.Dispose();
        }
        while (!bundles.ContainsKey(bundleName))
        {
            yield return null;
        }
        cb(bundles[bundleName]);
    }
}
