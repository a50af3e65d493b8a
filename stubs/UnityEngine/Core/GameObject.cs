// Stand-in for Unity's UnityEngine.GameObject (engine is not available here): components, active state, Find.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool blank;        // stands for scene/prefab content the project doesn't hold (see Blank)
        internal int sceneId;       // 0 = DontDestroyOnLoad; only a root's value counts
        bool active = true;
        RectTransform _transform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            sceneId = Host.activeScene;
            blank = Host.building;
            Host.objects.Add(this);
            _transform = new RectTransform { go = this };
            components.Add(_transform);
            // A blank object whose name was passed to HideAtLoad starts inactive; in Unity a new
            // GameObject always starts active.
            if (blank && Host.hidden.Contains(name)) active = false;
        }

        public Transform transform => _transform;
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // On a destroyed object this returns silently, whereas Unity throws a
            // MissingReferenceException.
            if (value == active || destroyed) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Host.ActiveChanged(this, !was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type) => Host.Add(this, type);

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            var c = components.FirstOrDefault(type.IsInstanceOfType);
            // A blank object gets a new component when none matches, whereas Unity's GetComponent
            // returns null.
            return c ?? (blank ? Blank.Add(this, type) : null);
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            // A blank object's lookup finds what an earlier one added, under a hidden object too.
            var c = Below(includeInactive).Concat(blank ? Below(true) : new GameObject[0]).SelectMany(g => g.components).FirstOrDefault(typeof(T).IsInstanceOfType);
            return (T)(object)(c ?? (blank ? Blank.AddBelow(this, typeof(T)) : null));
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = Below(includeInactive).SelectMany(g => g.components).Where(typeof(T).IsInstanceOfType).ToList();
            // A blank object gets new components when none is found, whereas Unity returns an
            // empty array.
            if (found.Count == 0 && blank) found = Blank.AddMany(this, typeof(T));
            return found.Cast<T>().ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (var t = _transform as Transform; t != null; t = t.parent)
            {
                var c = t.gameObject.components.FirstOrDefault(typeof(T).IsInstanceOfType);
                if (c != null && t.gameObject.activeInHierarchy) return (T)(object)c;
            }
            return default;
        }

        // This object and its descendants, depth first; inactive ones only when asked (Unity's rule).
        internal IEnumerable<GameObject> Below(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (var child in _transform.children.ToArray())
                foreach (var g in child.gameObject.Below(includeInactive)) yield return g;
        }

        // Unity's path lookup: active objects only; the first name may be any active object, the rest a child path.
        public static GameObject Find(string name)
        {
            var parts = name.TrimStart('/').Split('/');
            string rest = string.Join("/", parts.Skip(1));
            foreach (var g in Host.objects.ToArray())
            {
                if (!Alive(g) || g.name != parts[0] || !g.activeInHierarchy) continue;
                if (name.StartsWith("/") && g._transform.parent != null) continue;
                var t = rest.Length == 0 ? g._transform : g._transform.Find(rest);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
    }
}
