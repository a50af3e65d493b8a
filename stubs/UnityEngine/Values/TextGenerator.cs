// Stand-in for Unity's TextGenerator, TextGenerationSettings and UIVertex (engine is not available here):
// a plain fixed-width text layout, four vertices per character as Unity's generator gives.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position;
    }

    public struct TextGenerationSettings
    {
        public Vector2 generationExtents;
        public int fontSize;
    }

    public class TextGenerator
    {
        readonly List<UIVertex> vertList;

        public TextGenerator(int initialCapacity)
        {
            vertList = new List<UIVertex>(initialCapacity * 4);
        }

        public IList<UIVertex> verts => vertList;

        // Lays the text out from the top-left corner of a rect centred on the origin, wrapping at its width.
        // Every character (tags and line breaks too) gets a quad: top-left, top-right, bottom-right, bottom-left.
        public bool Populate(string str, TextGenerationSettings settings)
        {
            vertList.Clear();
            float size = settings.fontSize, left = -settings.generationExtents.x / 2, x = left, y = settings.generationExtents.y / 2;
            foreach (char c in str ?? "")
            {
                float w = c == '\n' ? 0 : Advance(c, size);
                if (c == '\n' || (settings.generationExtents.x > 0 && x + w > -left && x > left))
                {
                    x = left;
                    y -= size;
                }
                foreach (var p in new[] { new Vector3(x, y), new Vector3(x + w, y), new Vector3(x + w, y - size), new Vector3(x, y - size) })
                    vertList.Add(new UIVertex { position = p });
                x += w;
            }
            return true;
        }

        // Width of one character: half the font size for Latin, the full size for wide (CJK) characters.
        internal static float Advance(char c, float fontSize) => c < 0x2E80 ? fontSize / 2 : fontSize;
    }
}
