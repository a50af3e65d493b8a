/*
 * Serializable element types that all carry raw image bytes from the Element base; subclasses add
 * an integer id or item id, and EscapePoint adds no fields.
 */
using UnityEngine;
namespace MapEditor
{
    [System.Serializable]
    public class Element
    {
        public byte[] imageBytes;
    }
    
    [System.Serializable]
    public class Chartlet : Element
    {
        public int id;

    }

    [System.Serializable]
    public class EventPoint : Element
    {
        public int id;
    }

    [System.Serializable]
    public class EscapePoint : Element
    {
    }

    [System.Serializable]
    public class TreasureBox : Element
    {

        public int itemId;
    }
}
