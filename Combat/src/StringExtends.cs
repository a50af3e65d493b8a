using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// Markers used in the language table and in server texts, turned into what a Text shows.
/// </summary>
public static class StringExtends
{
    private static readonly Regex ColorMark = new Regex(@"\[([0-9A-Fa-f]{6}(?:[0-9A-Fa-f]{2})?)\](.*?)\[-\]");
    private static readonly Regex TermMark = new Regex(@"<t=(\d+)>(.*?)</t>");

    /// <summary>
    /// A table text is one line, so a line break is written as the two characters \n.
    /// </summary>
    public static string ParseLine(this string s)
    {
        return s.Replace("\\n", "\n");
    }

    /// <summary>
    /// [RRGGBB]text[-] (or [RRGGBBAA]) becomes &lt;color=#RRGGBB&gt;text&lt;/color&gt;.
    /// </summary>
    public static string ParseColor(this string s)
    {
        return ColorMark.Replace(s, "<color=#$1>$2</color>");
    }

    /// <summary>
    /// {nick} becomes the player's nickname.
    /// </summary>
    public static string ParseNick(this string s)
    {
        return s.Replace("{nick}", GameManager.Instance.User.nickName);
    }

    /// <summary>
    /// &lt;t=ID&gt;text&lt;/t&gt; names a term: the ids are returned in order, the shown text keeps only the text.
    /// </summary>
    public static int[] ExtractTerm(this string s, out string shown)
    {
        var ids = new List<int>();
        shown = TermMark.Replace(s, m =>
        {
            ids.Add(int.Parse(m.Groups[1].Value));
            return m.Groups[2].Value;
        });
        return ids.ToArray();
    }
}
