// Stand-in for Unity's UnityEngine.Color, Color32 and ColorUtility (engine is not available here): RGBA colours.
using System;
using System.Globalization;

namespace UnityEngine
{
    [Serializable]
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public Color(float r, float g, float b) : this(r, g, b, 1) { }

        public static Color white => new Color(1, 1, 1);
        public static Color black => new Color(0, 0, 0);
        public static Color red => new Color(1, 0, 0);
        public static Color green => new Color(0, 1, 0);
        public static Color blue => new Color(0, 0, 1);
        public static Color gray => new Color(0.5f, 0.5f, 0.5f);
        public static Color grey => gray;
        public static Color clear => new Color(0, 0, 0, 0);
    }

    // Byte colour: the Spine mesh buffers only name the type.
    [Serializable]
    public struct Color32
    {
    }

    public static class ColorUtility
    {
        // Reads "#RRGGBB" or "#RRGGBBAA".
        public static bool TryParseHtmlString(string html, out Color color)
        {
            color = new Color(0, 0, 0, 1);
            // Only 7 or 9 characters pass here. Unity also accepts #RGB, #RGBA and colour names
            // such as red.
            if (html == null || !html.StartsWith("#") || (html.Length != 7 && html.Length != 9)
                || !uint.TryParse(html.Substring(1), NumberStyles.HexNumber, null, out uint v))
                return false;
            if (html.Length == 7)
                v = (v << 8) | 0xFF;
            color = new Color((v >> 24) / 255f, ((v >> 16) & 0xFF) / 255f, ((v >> 8) & 0xFF) / 255f, (v & 0xFF) / 255f);
            return true;
        }
    }
}
