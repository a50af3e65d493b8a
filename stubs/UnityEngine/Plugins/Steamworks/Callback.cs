// Stand-in for Steamworks.NET's callbacks: Callback<T>.Create registers a handler; Steam calls back with its answer to
// a micro-transaction (MicroTxnRunner, or SteamTest for a test).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json.Linq;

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
            if (typeof(T) == typeof(MicroTxnAuthorizationResponse_t)) MicroTxnRunner.Watch();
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

    // Steam's overlay for the micro-transactions the game's server starts for the Steam user (the server stand-in lists
    // them at /steam/pendingTxn). Nobody here pays: an order still open Overlay seconds after Steam first saw it is
    // answered not authorized. A hidden object kept across scenes (re-created if destroyed) looks every Look seconds.
    internal class MicroTxnRunner : UnityEngine.MonoBehaviour
    {
        const float Overlay = 2f, Look = 0.5f;
        static MicroTxnRunner instance;
        static readonly HttpClient client = new HttpClient();
        Dictionary<string, float> seen = new Dictionary<string, float>();
        float next;

        internal static void Watch()
        {
            if (instance == null)
            {
                var go = new UnityEngine.GameObject("[Steam]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<MicroTxnRunner>();
            }
        }

        void Update()
        {
            float now = UnityEngine.Time.time;
            if (now < next)
            {
                return;
            }
            next = now + Look;
            var body = new JObject { ["steamId"] = SteamUser.GetSteamID().ToString() }.ToString();
            var reply = client.PostAsync(Environment.GetEnvironmentVariable("GAME_SERVER_URL") + "/steam/pendingTxn",
                new StringContent(body, Encoding.UTF8, "application/json")).Result.Content.ReadAsStringAsync().Result;
            seen = JObject.Parse(reply)["content"].Select(o => (string)o).ToDictionary(o => o, o => seen.TryGetValue(o, out var at) ? at : now);
            foreach (var order in seen.Where(o => now - o.Value >= Overlay).Select(o => o.Key).ToList())
            {
                seen.Remove(order);
                Callback<MicroTxnAuthorizationResponse_t>.Fire(new MicroTxnAuthorizationResponse_t { m_ulOrderID = ulong.Parse(order) });
            }
        }
    }
}
