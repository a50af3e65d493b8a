// Stand-in for Unity's PlayerPrefs and JsonUtility (engine is not available here): a JSON file under persistentDataPath; Newtonsoft.Json.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, string> Values => values ??= System.IO.File.Exists(File)
            ? JsonConvert.DeserializeObject<Dictionary<string, string>>(System.IO.File.ReadAllText(File)) : new Dictionary<string, string>();

        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out var v) ? v : defaultValue;

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            // The file is rewritten on every set here, whereas Unity writes to disk only on
            // PlayerPrefs.Save or when the application quits.
            System.IO.File.WriteAllText(File, JsonConvert.SerializeObject(values));
        }

        internal static void Forget() => values = null;
    }

    public static class JsonUtility
    {
        // Unity's rule: public fields and [SerializeField] private fields, no properties.
        class Fields : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(System.Type type) => type
                .GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(System.NonSerializedAttribute))).Cast<MemberInfo>().ToList();

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }
        }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new Fields() };

        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj, settings);
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, settings);
    }
}
