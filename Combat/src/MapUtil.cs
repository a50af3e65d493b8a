using System.IO;
using UnityEngine;

/// <summary>
/// Reads battle maps shipped in StreamingAssets.
/// </summary>
public static class MapUtil
{
    /// <summary>
    /// The map relativeDir + fileName + ".eld"; null when it can't be read as a map.
    /// </summary>
    public static MapEditor.Map Read(string relativeDir, string fileName)
    {
        string path = Path.Combine(Application.streamingAssetsPath, relativeDir + fileName + Constants.MAP_SUFFIX);
        var map = Serializer.ToObject<MapEditor.Map>(File.ReadAllBytes(path));
        if (map == null)
        {
            Debug.LogError("加载地图失败: " + path);
        }
        return map;
    }
}
