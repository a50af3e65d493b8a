using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Texts of the chosen language from StreamingAssets/Language/&lt;Language name&gt;.txt, one "KEY\ttext" a line.
/// A language without its own table uses English; a key missing from the table gives the key itself.
/// </summary>
public static class Localizer
{
    private static Dictionary<string, string> texts = new Dictionary<string, string>();

    public static void Init(Language language)
    {
        texts = Read(language) ?? Read(Language.enUS) ?? new Dictionary<string, string>();
    }

    public static string GetText(string key)
    {
        string text;
        return texts.TryGetValue(key, out text) ? text : key;
    }

    /// <summary>
    /// Text that comes from the server is already in the player's language.
    /// </summary>
    public static string To(string text)
    {
        return text;
    }

    private static Dictionary<string, string> Read(Language language)
    {
        string path = Path.Combine(Application.streamingAssetsPath, "Language", language + ".txt");
        if (!File.Exists(path)) return null;
        var table = new Dictionary<string, string>();
        foreach (string line in File.ReadAllLines(path))
        {
            int tab = line.IndexOf('\t');
            if (tab > 0) table[line.Substring(0, tab)] = line.Substring(tab + 1);
        }
        return table;
    }
}
