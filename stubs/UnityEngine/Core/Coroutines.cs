// Stand-in for Unity's coroutine types (engine is not available here): Coroutine, yield instructions, AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    // A running routine: a stack of nested enumerators and what the top one waits for.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int waitFrame;
        internal bool waitAtEnd, done;
        internal float waitUntil;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            root = routine;
            stack.Push(routine);
        }

        // True when what the routine waits for is over (endOfFrame: the WaitForEndOfFrame phase).
        internal bool Ready(bool endOfFrame)
        {
            if (done) return false;
            switch (wait)
            {
                case WaitForEndOfFrame _:
                    return endOfFrame && (waitFrame < Time.frameCount || !waitAtEnd);
                case WaitForSeconds _:
                    return !endOfFrame && Time.time + 1e-4f >= waitUntil;
                case Coroutine c:
                    return !endOfFrame && c.done;
                case AsyncOperation op:
                    return !endOfFrame && op.isDone;
                default:
                    return !endOfFrame && waitFrame < Time.frameCount;
            }
        }

        // Runs until the next yield; nested enumerators (and custom yield instructions) run at once.
        internal void Step()
        {
            while (!done)
            {
                if (!Alive(owner)) { done = true; return; }
                var top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    done = true;
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count > 0) continue;
                    done = true;
                    foreach (var waiter in Host.coroutines.ToArray())
                        if (waiter.wait == this && !waiter.done) waiter.Step();
                    return;
                }
                var y = top.Current;
                if (y is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                wait = y;
                waitFrame = Time.frameCount;
                waitAtEnd = Host.atEndOfFrame;
                if (y is WaitForSeconds ws) waitUntil = Time.time + ws.seconds;
                return;
            }
        }

        static bool Alive(Object o) => Object.Alive(o);
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) => this.predicate = predicate;
        public override bool keepWaiting => !predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) => this.predicate = predicate;
        public override bool keepWaiting => predicate();
    }

    public class AsyncOperation : YieldInstruction
    {
        Action<AsyncOperation> _completed;

        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        /// <summary>
        /// Complete does not check this flag and sets isDone and progress 1 even when it is false,
        /// unlike Unity, where a scene load with this flag off stops at progress 0.9 and isDone
        /// stays false.
        /// </summary>
        public bool allowSceneActivation { get; set; } = true;

        // As in Unity, a handler added after completion runs at once.
        public event Action<AsyncOperation> completed
        {
            add
            {
                if (isDone) value(this);
                else _completed += value;
            }
            remove => _completed -= value;
        }

        internal void Complete()
        {
            isDone = true;
            progress = 1f;
            _completed?.Invoke(this);
        }
    }
}
