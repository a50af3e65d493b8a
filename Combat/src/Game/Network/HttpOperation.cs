using UnityEngine;

namespace Game.Network
{
    /// <summary>
    /// A request started by HttpManager.AsyncPost: yield it in a coroutine, then Get() the reply's content
    /// (default when the request failed).
    /// </summary>
    public class HttpOperation<T> : CustomYieldInstruction
    {
        private bool done;
        private T content;

        public override bool keepWaiting
        {
            get { return !done; }
        }

        public T Get()
        {
            return content;
        }

        internal void Finish(T content)
        {
            this.content = content;
            done = true;
        }
    }
}
