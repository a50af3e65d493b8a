// The blank-scene rule of the engine stand-in (see DESIGN.md section 2) and Object.Instantiate's cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Blank
    {
        // Elements given to an empty inspector array or list, and components added by a plural lookup:
        // RoundUI indexes roundS by a digit (0-9), above every constant index the code uses.
        internal const int Count = 10;
        const int MaxDepth = 12;
        static int depth;
        static List<Component> waking;

        internal static bool IsGameScript(Type t) => typeof(MonoBehaviour).IsAssignableFrom(t) && t.Assembly.GetName().Name == "Assembly-CSharp";

        static bool Serialized(FieldInfo f) => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsStatic && !f.IsInitOnly
            && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsDefined(typeof(HideInInspector));

        static Type ElementOf(Type t) => t.IsArray ? t.GetElementType()
            : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

        // Fills the null serialized engine-object fields of a new game script with blank objects.
        // Scripts made for fields wake up (Awake/OnEnable) once the outermost fill is over.
        internal static void Fill(Component c)
        {
            if (!IsGameScript(c.GetType()) || depth > MaxDepth) return;
            if (++depth == 1) waking = new List<Component>();
            try
            {
                for (var t = c.GetType(); t.Assembly == c.GetType().Assembly; t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(Serialized))
                    {
                        var value = f.GetValue(c);
                        var elem = ElementOf(f.FieldType);
                        if (typeof(Object).IsAssignableFrom(f.FieldType) && !Object.Alive(value as Object))
                            f.SetValue(c, Make(f.FieldType, f.Name, c.transform, true));
                        else if (elem != null && typeof(Object).IsAssignableFrom(elem) && (value == null || ((IList)value).Count == 0))
                        {
                            var list = f.FieldType.IsArray ? (IList)Array.CreateInstance(elem, Count) : (IList)Activator.CreateInstance(f.FieldType);
                            for (int i = 0; i < Count; i++)
                            {
                                var o = Make(elem, $"{f.Name}[{i}]", c.transform, false);
                                if (f.FieldType.IsArray) list[i] = o;
                                else list.Add(o);
                            }
                            f.SetValue(c, list);
                        }
                    }
            }
            finally
            {
                depth--;
            }
            if (depth > 0) return;
            var woken = waking;
            waking = null;
            foreach (var w in woken.Where(w => Object.Alive(w) && w.go.activeInHierarchy)) Host.Activate(w);
        }

        internal static bool Defer(Component c)
        {
            waking?.Add(c);
            return waking != null;
        }

        // A blank object of type t for a field (or element) called name under parent; a single field of a game
        // script type takes the scene's object of that type if there is one.
        static Object Make(Type t, string name, Transform parent, bool single)
        {
            if (t == typeof(GameObject)) return NewChild(parent, name).gameObject;
            if (typeof(Transform).IsAssignableFrom(t)) return NewChild(parent, name);
            if (IsGameScript(t))
            {
                var found = single ? Object.FindObjectOfType(t) : null;
                if (found != null || t.IsAbstract) return found;
                return Host.Add(NewChild(parent, name).gameObject, t);
            }
            var concrete = Concrete(t);
            if (concrete == null) return null;
            if (typeof(Component).IsAssignableFrom(t)) return Host.Add(NewChild(parent, name).gameObject, concrete);
            return Asset(concrete, name);
        }

        // A blank asset (texture, sprite, clip, data asset ...) of the given type.
        internal static Object Asset(Type t, string name)
        {
            t = Concrete(t);
            if (t == null) return null;
            var o = typeof(ScriptableObject).IsAssignableFrom(t) ? ScriptableObject.CreateInstance(t) : (Object)Activator.CreateInstance(t, true);
            o.name = name;
            return o;
        }

        // t itself, or for an abstract engine type its first concrete subclass (by name).
        static Type Concrete(Type t)
        {
            if (!t.IsAbstract && !t.IsInterface) return t;
            if (t.IsInterface || IsGameScript(t)) return null;
            return t.Assembly.GetTypes().Where(s => s.IsSubclassOf(t) && !s.IsAbstract && s.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                .OrderBy(s => s.Name).FirstOrDefault();
        }

        internal static Transform NewChild(Transform parent, string name)
        {
            var g = new GameObject(name) { blank = true };
            if (Host.hidden.Contains(name)) g.SetActive(false);
            g.transform.SetParent(parent, false);
            return g.transform;
        }

        // Component lookups on blank objects: add what is asked for (a game script only where none is yet).
        internal static Component Add(GameObject go, Type t)
        {
            if (IsGameScript(t) && go.components.Any(c => IsGameScript(c.GetType()))) return null;
            var concrete = Concrete(t);
            return concrete == null || !typeof(Component).IsAssignableFrom(concrete) ? null : Host.Add(go, concrete);
        }

        // On the object itself, or on a new blank child when it holds a game script already.
        internal static Component AddBelow(GameObject go, Type t) => Add(go, t) ?? (Concrete(t) == null ? null : Add(NewChild(go.transform, t.Name).gameObject, t));

        internal static List<Component> AddMany(GameObject go, Type t) => Concrete(t) == null ? new List<Component>()
            : Enumerable.Range(0, Count).Select(i => Add(NewChild(go.transform, $"{t.Name}[{i}]").gameObject, t)).ToList();

        // Object.Instantiate: clones a hierarchy with its components; references into it point into the clone.
        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position)
        {
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var copy = (Object)original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var root = CloneTree(srcGo, null, map);
            root.name = srcGo.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component src && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
            if (parent != null) root.transform.SetParent(parent, worldSpace);
            if (position.HasValue) root.transform.position = position.Value;
            else if (parent == null || worldSpace) root.transform.position = srcGo.transform.position;
            foreach (var g in root.Below(true).ToList())
                foreach (var c in g.components.ToArray())
                    if (Object.Alive(c) && g.activeInHierarchy && !(c is Behaviour b && b.awoken)) Host.Activate(c);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name) { blank = src.blank };
            g.SetActive(src.activeSelf);
            map[src] = g;
            map[src.transform] = g.transform;
            if (parent != null) g.transform.SetParent(parent, false);
            var (s, d) = ((RectTransform)src.transform, (RectTransform)g.transform);
            (d.localPosition, d.localEulerAngles, d.localScale) = (s.localPosition, s.localEulerAngles, s.localScale);
            (d.sizeDelta, d.pivot, d.anchorMin, d.anchorMax) = (s.sizeDelta, s.pivot, s.anchorMin, s.anchorMax);
            foreach (var c in src.components.Where(c => !(c is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)copy).on = b.on;
                copy.go = g;
                g.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in src.transform.children) CloneTree(child.gameObject, g.transform, map);
            return g;
        }

        // Copies what Unity would serialize: values, strings, engine objects (remapped into the clone) and
        // collections of them; other references keep the clone's own initial value. Game scripts: serialized fields only.
        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            Object Remap(Object o) => o != null && map.TryGetValue(o, out var m) ? m : o;
            for (var t = src.GetType(); !Core(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly || f.IsLiteral) continue;
                    if (t.Assembly.GetName().Name == "Assembly-CSharp" && !f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                    var v = f.GetValue(src);
                    var elem = ElementOf(f.FieldType);
                    if (v is Object o) f.SetValue(dst, Remap(o));
                    else if (f.FieldType.IsValueType || v is string) f.SetValue(dst, v);
                    else if (v is IList list && elem != null && !typeof(Delegate).IsAssignableFrom(elem))
                    {
                        var copy = f.FieldType.IsArray ? Array.CreateInstance(elem, list.Count) : (IList)Activator.CreateInstance(f.FieldType);
                        for (int i = 0; i < list.Count; i++)
                        {
                            var e = list[i] is Object eo ? Remap(eo) : list[i];
                            if (copy.IsFixedSize) copy[i] = e;
                            else copy.Add(e);
                        }
                        f.SetValue(dst, copy);
                    }
                }
        }

        static bool Core(Type t) => t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object) || t == typeof(object);
    }
}
