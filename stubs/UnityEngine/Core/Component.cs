// Stand-in for Unity's Component, Behaviour and MonoBehaviour (engine is not available here): lookups, enabled, coroutines.
using System;
using System.Collections;
using System.Linq;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go.transform;

        public override string name
        {
            get => go.name;
            set => go.name = value;
        }

        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        internal bool on = true;
        internal bool awoken, started;

        public bool enabled
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (awoken && go.activeInHierarchy) Host.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }

        /// <summary>
        /// Internal in this stub, while Unity's Behaviour.isActiveAndEnabled is a public property;
        /// both test the same thing, that the behaviour is enabled and its game object is active in
        /// the hierarchy.
        /// </summary>
        internal bool isActiveAndEnabled => on && Alive(go) && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        // Runs the routine to its first yield now; returns null (with an error) on an inactive object, as Unity does.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!Alive(go) || !go.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            Host.coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.done = true;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var co in Host.coroutines.Where(c => c.owner == this && c.root == routine)) co.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (var co in Host.coroutines.Where(c => c.owner == this)) co.done = true;
        }
    }
}
