// Stand-in for Unity's asset types (engine is not available here): Texture, Texture2D, Sprite, AudioClip, Material.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        public int width { get; private set; }
        public int height { get; private set; }

        internal Texture2D() { }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        // Reads the size from PNG or JPEG data (nothing is drawn); false leaves the texture as it was.
        public bool LoadImage(byte[] data)
        {
            if (data == null)
                return false;
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
                return SetSize(Int(data, 16, 4), Int(data, 20, 4));
            for (int i = 2; data.Length > 1 && data[0] == 0xFF && data[1] == 0xD8 && i + 8 < data.Length; i += 2 + Int(data, i + 2, 2))
            {
                if (data[i] != 0xFF)
                    break;
                if (data[i + 1] >= 0xC0 && data[i + 1] <= 0xC2)
                    return SetSize(Int(data, i + 7, 2), Int(data, i + 5, 2));
            }
            return false;
        }

        bool SetSize(int w, int h)
        {
            width = w;
            height = h;
            return true;
        }

        static int Int(byte[] d, int at, int n)
        {
            int v = 0;
            for (int i = 0; i < n; i++)
                v = (v << 8) | d[at + i];
            return v;
        }
    }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { name = texture == null ? "" : texture.name };
        }
    }

    public class AudioClip : Object
    {
        // Seconds a one-shot play lasts; blank clips hold no sound.
        internal float length;
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void SetFloat(string name, float value) => values[name] = value;
        public void SetVector(string name, Vector4 value) => values[name] = value;
    }
}
