// Stand-in for Unity's immediate-mode GUI (engine is not available here): sizes text, draws nothing.
namespace UnityEngine
{
    public class GUIContent
    {
        public string text;

        public GUIContent(string text)
        {
            this.text = text;
        }
    }

    public class GUIStyle
    {
        public int fontSize;

        public Vector2 CalcSize(GUIContent content)
        {
            float width = 0, line = 0;
            int lines = 1;
            foreach (char c in content.text ?? "")
            {
                if (c == '\n')
                {
                    lines++;
                    line = 0;
                    continue;
                }
                line += TextGenerator.Advance(c, fontSize);
                width = Mathf.Max(width, line);
            }
            // A fontSize of 0 gives a height of zero here, while Unity treats 0 as the font's own
            // size.
            return new Vector2(width, lines * fontSize);
        }

        // Height of the text wrapped at the given width.
        public float CalcHeight(GUIContent content, float width)
        {
            var gen = new TextGenerator(0);
            gen.Populate(content.text, new TextGenerationSettings { generationExtents = new Vector2(width, 0), fontSize = fontSize });
            return gen.verts.Count == 0 ? fontSize : -gen.verts[gen.verts.Count - 1].position.y;
        }
    }

    public class GUISkin
    {
        public GUIStyle textArea = new GUIStyle();
    }

    public static class GUI
    {
        public static GUISkin skin { get; } = new GUISkin();

        /// <summary>
        /// Returns the text unchanged, while Unity's returns it with the user's edits.
        /// </summary>
        public static string TextArea(Rect position, string text, GUIStyle style) => text;
    }
}
