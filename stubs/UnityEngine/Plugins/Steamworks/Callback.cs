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
    // them at /steam/pendingTxn). Nobody here pays: an order still open at the next look, Overlay seconds later, is
    // answered not authorized. A hidden object kept across scenes (re-created if destroyed) looks each frame it is due.
    internal class MicroTxnRunner : UnityEngine.MonoBehaviour
    {
        const float Overlay = 2f;
        static MicroTxnRunner instance;
        static readonly HttpClient client = new HttpClient();
        HashSet<string> asked = new HashSet<string>();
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
            if (UnityEngine.Time.time < next)
            {
                return;
            }
            next = UnityEngine.Time.time + Overlay;
            var body = new JObject { ["steamId"] = SteamUser.GetSteamID().ToString() }.ToString();
            var reply = client.PostAsync(Environment.GetEnvironmentVariable("GAME_SERVER_URL") + "/steam/pendingTxn",
                new StringContent(body, Encoding.UTF8, "application/json")).Result.Content.ReadAsStringAsync().Result;
            var open = JObject.Parse(reply)["content"].Select(o => (string)o).ToList();
            foreach (var order in open.Where(asked.Contains))
            {
                Callback<MicroTxnAuthorizationResponse_t>.Fire(new MicroTxnAuthorizationResponse_t { m_ulOrderID = ulong.Parse(order) });
            }
            asked = new HashSet<string>(open);
        }
    }
}
