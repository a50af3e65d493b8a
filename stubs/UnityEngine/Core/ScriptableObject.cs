// Stand-in for Unity's UnityEngine.ScriptableObject (engine is not available here): CreateInstance by type or class name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            Host.Send(so, "Awake");
            Host.Send(so, "OnEnable");
            return so;
        }

        // Unity looks the class up by its name alone, whatever its namespace.
        public static ScriptableObject CreateInstance(string className)
        {
            if (!types.TryGetValue(className, out var type))
                types[className] = type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                    .FirstOrDefault(t => (t.Name == className || t.FullName == className) && typeof(ScriptableObject).IsAssignableFrom(t) && !t.IsAbstract);
            if (type == null)
            {
                Debug.LogWarning($"Instance of {className} couldn't be created because there is no script with that name.");
                return null;
            }
            return CreateInstance(type);
        }
    }
}
