// Stand-in for Unity's UnityEngine.Object (engine is not available here): names, destroyed-is-null, Destroy, Instantiate, Find.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string _name;
        internal bool destroyed;

        public virtual string name
        {
            get => _name;
            set => _name = value;
        }

        internal static bool Alive(Object o) => (object)o != null && !o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = !Alive(a), bn = !Alive(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);
        public override bool Equals(object other) => ReferenceEquals(this, other) || other == null && !Alive(this);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => Alive(this) ? $"{name} ({GetType().Name})" : "null";

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            if (Alive(obj)) Host.MarkDestroy(obj, Time.time + t);
        }

        public static void DestroyImmediate(Object obj) => Host.DestroyNow(obj);
        /// <summary>
        /// allowDestroyingAssets is ignored here; in Unity it must be true to destroy an asset.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => Host.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (Alive(go)) go.transform.root.gameObject.sceneId = 0;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Blank.Clone(original, null, false, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Blank.Clone(original, parent, false, null);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Blank.Clone(original, parent, worldPositionStays, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Blank.Clone(original, parent, true, position);

        // Finds live scene objects, inactive ones too (active ones first), as the game's singletons need.
        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();

        /// <summary>
        /// Inactive objects are included here, whereas Unity's FindObjectsOfType skips them by
        /// default.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = Host.objects.Where(Alive).SelectMany(g => g.components.Cast<Object>().Prepend(g))
                .Where(o => type.IsInstanceOfType(o) && Alive(o));
            return found.OrderBy(o => (o as GameObject ?? ((Component)o).gameObject).activeInHierarchy ? 0 : 1).ToArray();
        }

        internal object ShallowCopy() => MemberwiseClone();
    }
}
