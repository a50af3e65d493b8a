// Stand-in for Unity's inspector attributes (engine is not available here); the blank-scene rule reads them.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public sealed class HideInInspector : Attribute
    {
    }
}
