// Stand-in for the Steamworks.NET sample SteamManager: Steam counts as running only when a Steam user is configured (STEAM_USER).
using System;
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    public static bool Initialized
    {
        get { return !string.IsNullOrEmpty(User); }
    }

    internal static string User
    {
        get { return Environment.GetEnvironmentVariable("STEAM_USER"); }
    }
}
