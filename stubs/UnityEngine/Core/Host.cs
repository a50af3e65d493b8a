// Host/test API of the engine stand-in (not Unity API): frame loop, scenes, input, object life cycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly HashSet<string> hidden = new HashSet<string>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<(Object obj, float when)> doomed = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static List<Component> pendingInit = new List<Component>();
        static string pendingScene;
        static AsyncOperation pendingOp;
        static int sceneCount;
        static string persistentPath = Path.Combine(Path.GetTempPath(), "Combat", "persistent");
        internal static int activeScene;
        internal static bool building, atEndOfFrame;
        internal static Vector2 pointer;

        // Set by Application.Quit: the host ends its loop.
        public static bool QuitRequested { get; set; }

        // The object the host says is under the pointer (raycasts answer with it).
        public static GameObject PointerOver { get; private set; }

        public static string PersistentDataPath
        {
            get => persistentPath;
            set
            {
                persistentPath = value;
                PlayerPrefs.Forget();
            }
        }

        // Destroys everything (without messages) and clears scenes, builders, time, input and hidden names.
        public static void Reset()
        {
            foreach (var g in objects)
            {
                foreach (var c in g.components) c.destroyed = true;
                g.destroyed = true;
            }
            objects.Clear();
            coroutines.Clear();
            hidden.Clear();
            builders.Clear();
            doomed.Clear();
            pendingInit.Clear();
            pendingScene = null;
            pendingOp = null;
            activeScene = ++sceneCount;
            building = atEndOfFrame = false;
            Time.frameCount = 0;
            Input.Clear();
            PointerOver = null;
            pointer = Vector2.zero;
            QuitRequested = false;
            Resources.Clear();
            PlayerPrefs.Forget();
            Networking.UnityWebRequest.inFlight.Clear();
            Random.InitState(0);
        }

        public static void RegisterScene(string name, Action build) => builders[name] = build;

        // Blank objects with these names start inactive (panels that the code opens with SetActive(true)).
        public static void HideAtLoad(params string[] names) => hidden.UnionWith(names);

        // A builder's object that stands for scene content holding only what the game puts in it (a row the code
        // fills): component lookups on it add no blanks.
        public static T Real<T>(T c) where T : Component
        {
            c.gameObject.blank = false;
            return c;
        }

        public static void PressKey(KeyCode key) => Input.Press(key);
        public static void PressAnyKey() => Input.Press(null);

        public static void SetPointer(GameObject over, Vector2 position)
        {
            PointerOver = over;
            pointer = position;
        }

        // Whether a tween that loops for ever drives o (a glow never settles).
        public static bool Looping(Object o) => DG.Tweening.TweenRunner.tweens.Exists(t => t.active && t.loops < 0 && ReferenceEquals(t.target, o));

        // Root objects of all loaded scenes, DontDestroyOnLoad ones included, in creation order.
        public static GameObject[] Roots() => objects.Where(g => g.transform.parent == null).ToArray();

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / Time.deltaTime - 1e-3);
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            float end = Time.time + maxSeconds;
            while (!condition())
            {
                if (Time.time + 1e-4f >= end || QuitRequested) return false;
                Frame();
            }
            return true;
        }

        // One frame: Start, FixedUpdate, Update, coroutines, LateUpdate, end-of-frame coroutines,
        // web replies, deferred destroys, scene loads.
        public static void Frame()
        {
            Time.frameCount++;
            Input.NextFrame();
            for (int pass = 0; pass < 10; pass++)
            {
                var todo = Live().Where(b => b.awoken && !b.started && b.isActiveAndEnabled).ToList();
                if (todo.Count == 0) break;
                foreach (var b in todo.Where(b => !b.started && b.isActiveAndEnabled))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            // FixedUpdate is sent exactly once per frame here, whereas Unity calls it zero or more
            // times a frame depending on the fixed timestep.
            Broadcast("FixedUpdate");
            Broadcast("Update");
            RunCoroutines(false);
            Broadcast("LateUpdate");
            atEndOfFrame = true;
            RunCoroutines(true);
            atEndOfFrame = false;
            Networking.UnityWebRequest.FinishAll();
            foreach (var d in doomed.Where(d => d.when <= Time.time + 1e-4f).ToList())
            {
                doomed.Remove(d);
                DestroyNow(d.obj);
            }
            if (pendingScene != null)
            {
                if (pendingOp != null && !pendingOp.allowSceneActivation) pendingOp.progress = 0.9f;
                else
                {
                    var (name, op) = (pendingScene, pendingOp);
                    pendingScene = null;
                    pendingOp = null;
                    Load(name);
                    op?.Complete();
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        static IEnumerable<Behaviour> Live() => objects.ToArray().SelectMany(g => g.components.ToArray()).OfType<Behaviour>();

        static void Broadcast(string message)
        {
            foreach (var b in Live())
                if (b.started && !b.destroyed && b.isActiveAndEnabled) Send(b, message);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
                if (co.Ready(endOfFrame)) co.Step();
        }

        internal static void RequestScene(string name, AsyncOperation op)
        {
            pendingScene = name;
            pendingOp = op;
        }

        // Unloads the scene (OnDisable on all, then destroy) and runs the named builder.
        static void Load(string name)
        {
            if (!builders.TryGetValue(name, out var build))
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been registered by the host.");
                return;
            }
            var old = objects.Where(g => g.transform.parent == null && g.sceneId != 0).ToList();
            foreach (var g in old.Where(g => g.activeInHierarchy)) Disabled(g);
            foreach (var g in old) DestroyNow(g, false);
            hidden.Clear();
            activeScene = ++sceneCount;
            Build(build);
        }

        // Runs a builder with Awake, OnEnable and the blank-scene fill held back until all its objects exist.
        static void Build(Action build)
        {
            building = true;
            try
            {
                build();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            building = false;
            var list = pendingInit;
            pendingInit = new List<Component>();
            foreach (var c in list.Where(Object.Alive)) Blank.Fill(c);
            foreach (var c in list.Where(c => Object.Alive(c) && c.go.activeInHierarchy)) Activate(c);
        }

        internal static Component Add(GameObject go, Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return go.transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = go;
            go.components.Add(c);
            if (building)
            {
                pendingInit.Add(c);
                return c;
            }
            Blank.Fill(c);
            if (go.activeInHierarchy && !Blank.Defer(c)) Activate(c);
            return c;
        }

        // Awake on the first activation, then OnEnable.
        internal static void Activate(Component c)
        {
            if (!(c is Behaviour b)) return;
            if (b.awoken)
            {
                if (b.enabled) Send(b, "OnEnable");
                return;
            }
            b.awoken = true;
            Send(b, "Awake");
            if (Object.Alive(b) && b.enabled && b.go.activeInHierarchy) Send(b, "OnEnable");
        }

        // go became active (or inactive) in the hierarchy: messages to it and to the children that follow it.
        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (building) return;
            if (!nowActive)
            {
                Disabled(go);
                return;
            }
            foreach (var g in Affected(go).ToList())
                foreach (var c in g.components.ToArray())
                    if (Object.Alive(c) && g.activeInHierarchy) Activate(c);
        }

        static void Disabled(GameObject go)
        {
            foreach (var g in Affected(go).ToList())
                foreach (var b in g.components.OfType<Behaviour>().ToArray())
                {
                    if (b.awoken && b.enabled) Send(b, "OnDisable");
                    foreach (var co in coroutines.Where(c => c.owner == b)) co.done = true;
                }
        }

        static IEnumerable<GameObject> Affected(GameObject go)
        {
            yield return go;
            foreach (var t in go.transform.children.ToArray())
                if (t.gameObject.activeSelf)
                    foreach (var g in Affected(t.gameObject)) yield return g;
        }

        internal static void MarkDestroy(Object obj, float when) => doomed.Add((obj, when));

        internal static void DestroyNow(Object obj) => DestroyNow(obj, true);

        static void DestroyNow(Object obj, bool disable)
        {
            if (!Object.Alive(obj)) return;
            if (obj is GameObject go)
            {
                if (disable && go.activeInHierarchy) Disabled(go);
                foreach (var g in go.Below(true).ToList())
                {
                    foreach (var c in g.components.ToArray()) Gone(c);
                    g.destroyed = true;
                    objects.Remove(g);
                }
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (obj is Component c)
            {
                // Destroying a Transform returns silently here, whereas Unity refuses it and logs
                // an error.
                if (c is Transform) return;
                if (disable && c is Behaviour b && b.awoken && b.enabled && c.go.activeInHierarchy) Send(b, "OnDisable");
                Gone(c);
                c.go.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void Gone(Component c)
        {
            if (c is Behaviour b && b.awoken) Send(b, "OnDestroy");
            c.destroyed = true;
            foreach (var co in coroutines.Where(co => co.owner == c)) co.done = true;
        }

        // Calls a Unity message (a method of that name without parameters, any visibility) if the type has one.
        internal static void Send(Object target, string message)
        {
            var type = target.GetType();
            if (!messages.TryGetValue((type, message), out var m))
            {
                for (var t = type; m == null && t != null; t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                messages[(type, message)] = m;
            }
            if (m == null) return;
            try
            {
                // Any message that returns an IEnumerator is started as a coroutine here, whereas
                // Unity does that only for Start and certain event messages, not for Awake,
                // OnEnable or Update.
                if (m.Invoke(target, null) is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }
}
