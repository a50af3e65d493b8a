using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// Reads objects saved with BinaryFormatter (the .eld battle maps).
/// </summary>
public static class Serializer
{
    /// <summary>
    /// null when the bytes don't hold a T.
    /// </summary>
    public static T ToObject<T>(byte[] bytes) where T : class
    {
        try
        {
            using (var stream = new MemoryStream(bytes))
            {
                return new BinaryFormatter().Deserialize(stream) as T;
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError("Deserialize failed: " + e.Message);
            return null;
        }
    }
}
