// Stand-in for Unity's UI graphics (engine is not available here): Graphic, Text, Image, RawImage keep their state; nothing is drawn.
using System;
using System.Text.RegularExpressions;

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        Material _material;

        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform => transform as RectTransform;
        public Material material => _material ??= new Material { name = "Default UI Material" };
    }

    public class Text : Graphic
    {
        const int FontSize = 14;
        string _text = "";

        public string text
        {
            get => _text;
            set => _text = value ?? "";
        }

        // Sizes from a fixed-width layout of the text without its rich-text tags.
        public float preferredWidth => Size(0).x;
        public float preferredHeight => Size(rectTransform.rect.width).y;

        public TextGenerationSettings GetGenerationSettings(Vector2 extents) => new TextGenerationSettings { generationExtents = extents, fontSize = FontSize };

        // Width and height of the text laid out from the top left, wrapping at width (none when 0).
        Vector2 Size(float width)
        {
            var gen = new TextGenerator(_text.Length);
            gen.Populate(Regex.Replace(_text, "<[^>]*>", ""), GetGenerationSettings(new Vector2(width, 0)));
            float w = 0, h = 0;
            foreach (var v in gen.verts)
            {
                w = Math.Max(w, v.position.x + width / 2);
                h = Math.Max(h, -v.position.y);
            }
            return new Vector2(w, h);
        }
    }

    public class Image : Graphic
    {
        float _fillAmount = 1;

        public Sprite sprite { get; set; }
        public float alphaHitTestMinimumThreshold { get; set; }

        public float fillAmount
        {
            get => _fillAmount;
            set => _fillAmount = Math.Clamp(value, 0f, 1f);
        }
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }
}
