// Stand-in for Unity's UnityEngine.Quaternion (engine is not available here): the game only passes identity along.
namespace UnityEngine
{
    public struct Quaternion
    {
        public static Quaternion identity => default;
    }
}
