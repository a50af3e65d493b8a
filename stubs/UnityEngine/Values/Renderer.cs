// Stand-in for Unity's Renderer, MeshRenderer and SpriteRenderer (engine is not available here): state only, no drawing.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public int sortingOrder { get; set; }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }
}
