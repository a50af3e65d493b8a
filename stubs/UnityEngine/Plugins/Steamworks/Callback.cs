// Stand-in for Steamworks.NET's callbacks: Callback<T>.Create registers a handler; Steam never calls back here except through SteamTest.
using System;
using System.Collections.Generic;

namespace Steamworks
{
    public class Callback<T>
    {
        static readonly List<Callback<T>> registered = new List<Callback<T>>();
        readonly Action<T> handler;

        Callback(Action<T> handler)
        {
            this.handler = handler;
        }

        public static Callback<T> Create(Action<T> func)
        {
            var callback = new Callback<T>(func);
            registered.Add(callback);
            return callback;
        }

        // Handlers of destroyed objects are dropped.
        internal static void Fire(T value)
        {
            registered.RemoveAll(c => c.handler.Target is UnityEngine.Object o && o == null);
            foreach (var callback in registered.ToArray())
            {
                callback.handler(value);
            }
        }
    }

    public struct MicroTxnAuthorizationResponse_t
    {
        public ulong m_ulOrderID;
        public byte m_bAuthorized;
    }

    // Test hook: plays Steam's answer to a micro-transaction (the user approving or cancelling it). Nothing in the game or host calls it.
    public static class SteamTest
    {
        public static void Authorize(ulong orderId, bool authorized)
        {
            Callback<MicroTxnAuthorizationResponse_t>.Fire(new MicroTxnAuthorizationResponse_t { m_ulOrderID = orderId, m_bAuthorized = (byte)(authorized ? 1 : 0) });
        }
    }
}
