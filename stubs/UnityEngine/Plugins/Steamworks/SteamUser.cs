// Stand-in for Steamworks.NET's SteamUser: auth tickets and the Steam id are made from the configured Steam user.
using System;
using System.Text;

namespace Steamworks
{
    public static class SteamUser
    {
        static uint lastTicket;

        // The ticket holds the user's UTF-8 bytes; without a user it is Invalid and empty.
        public static HAuthTicket GetAuthSessionTicket(byte[] pTicket, int cbMaxTicket, out uint pcbTicket)
        {
            pcbTicket = 0;
            if (!SteamManager.Initialized)
            {
                return HAuthTicket.Invalid;
            }
            byte[] user = Encoding.UTF8.GetBytes(SteamManager.User);
            pcbTicket = (uint)Math.Min(user.Length, Math.Min(cbMaxTicket, pTicket.Length));
            Array.Copy(user, pTicket, pcbTicket);
            return new HAuthTicket(++lastTicket);
        }

        // Tickets are not tracked, so there is nothing to revoke.
        public static void CancelAuthTicket(HAuthTicket hAuthTicket)
        {
        }

        public static CSteamID GetSteamID()
        {
            return new CSteamID(SteamManager.User ?? string.Empty);
        }
    }

    public struct HAuthTicket
    {
        public static readonly HAuthTicket Invalid = new HAuthTicket(0);
        public uint m_HAuthTicket;

        public HAuthTicket(uint value)
        {
            m_HAuthTicket = value;
        }

        public static bool operator ==(HAuthTicket x, HAuthTicket y) { return x.m_HAuthTicket == y.m_HAuthTicket; }
        public static bool operator !=(HAuthTicket x, HAuthTicket y) { return !(x == y); }
        public override bool Equals(object other) { return other is HAuthTicket t && t == this; }
        public override int GetHashCode() { return m_HAuthTicket.GetHashCode(); }
    }

    // A 64-bit Steam id: the user setting itself when it is a number, else one derived from its name (FNV-1a).
    public struct CSteamID
    {
        public ulong m_SteamID;

        public CSteamID(string user)
        {
            if (!ulong.TryParse(user, out m_SteamID))
            {
                uint hash = 2166136261;
                foreach (byte b in Encoding.UTF8.GetBytes(user))
                {
                    hash = (hash ^ b) * 16777619;
                }
                m_SteamID = 76561197960265728UL + hash;
            }
        }

        public override string ToString()
        {
            return m_SteamID.ToString();
        }
    }
}
