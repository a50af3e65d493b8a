// Stand-in for Unity's UnityEngine.Rect (engine is not available here): its size (nothing reads the position).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Rect
    {
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.width = width;
            this.height = height;
        }

        public Vector2 size => new Vector2(width, height);
    }
}
